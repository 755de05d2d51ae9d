/// <summary>
/// One option of a choice set: name is the button text, next the "#" command, what its key and
/// arg1 its argument.
/// </summary>
public struct ChoiceInfo
{
    public string name;
    public string next;
    public string what;
    public string arg1;
    public string addTrigger;
}
