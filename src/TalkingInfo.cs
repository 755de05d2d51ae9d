/// <summary>
/// One dialogue line (TextJsonData fills it from the dialogue table). In a talk the last entry is
/// the command instead: name is the "#" command, talk its key and name2 its argument.
/// </summary>
public struct TalkingInfo
{
    public string name;
    public string name2;
    public TalkingSide side;
    public string talk;
    public int time;
    public string addTrigger;
}
