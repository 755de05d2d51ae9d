/// <summary>
/// Window indices of WindowMgr.windows; callers pass them cast to int.
/// </summary>
public enum WindowName
{
    MsgWindow = 0,
    TalkWindow = 1,
    ChoiceWindow = 2,
    InformationWindow = 3,
    OptionWindow = 4,
    QuestWindow = 5,
    StageSelectWindow = 6,
    AdditionalWindow = 7,
    MyQuestWindow = 8,
    SkillSelectWindow = 9,
    SpeechBubble = 10,
    MarkWindow = 11,
    CallingWindow = 12,
    MakingWindow = 13,
    MsgButtonWindow = 14
}
