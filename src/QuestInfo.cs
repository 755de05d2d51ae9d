/// <summary>
/// One quest of the quest table. triggers unlock it, arg1 are the triggers that complete it, and
/// accept, refuse and complete are the "#" commands run with their names as keys.
/// </summary>
public struct QuestInfo
{
    public string key;
    public string[] triggers;
    public string dialogue;
    public int main;
    public QuestType type;
    public string[] arg1;
    public int arg2;
    public int npc;
    public string title;
    public string body;
    public int exp;
    public int item;
    public int itemCount;
    public string accept;
    public string acceptName;
    public string refuse;
    public string refuseName;
    public string complete;
    public string completeName;
    public string addTrigger;
    public string startPoint;
    public string calling;
    public bool onlyAccept;
    public bool autoAccept;
}
