/// <summary>
/// How a quest completes; the quest table stores it as this order's number.
/// </summary>
public enum QuestType
{
    StageClear,
    Talk,
    Kill,
    Go,
    Etc
}
