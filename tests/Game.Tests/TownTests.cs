using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The town: NPC talk and choices, quests, trigger zones, stage select and return, message windows.
/// </summary>
public class TownTests : GameTest
{
    static QuestMgr Quests => QuestMgr.Instance;

    static BasicWindow Window(WindowName name) => WindowMgr.Instance.GetWindow((int)name);

    static BasicNPCInteraction Npc(int id) => GlobalManager.Instance.currentLevelManager.npcInteraction[id];

    /// <summary>Taps until the talk window has run its lines and closed.</summary>
    static void TapThrough()
    {
        for (int i = 0; i < 20 && Window(WindowName.TalkWindow).gameObject.activeSelf; i++)
            Play("tap", "wait 0.2");
    }

    /// <summary>From the town start up to Ella (she stands at (0, 0, 10)) and talk to her.</summary>
    static void TalkToElla()
    {
        Play("wait 0.5", "move 0 1", "wait 1.6", "release", "wait 0.3", "press Interact", "wait 1.5");
    }

    /// <summary>From in front of Ella over to the commander (8, 0, 10) and talk to him.</summary>
    static void TalkToCommander()
    {
        Play("move 1 0", "wait 1.5", "release", "wait 0.3", "press Interact", "wait 1.5");
    }

    // ---------- job 8: NPC talk ----------

    [Fact]
    public void NpcTurnsToThePlayerAndTalksWithColouredNames()
    {
        Boot("Town");
        Play("wait 9.5");
        Assert.Contains("SpeechBubble(Clone) over", ScreenText());   // idle NPCs say random lines

        // Come to Ella from her left side, so both have to turn.
        Play("move -1 0", "wait 0.4", "move 0 1", "wait 2", "release", "wait 0.3");
        Assert.Contains("버튼을 눌러 상호작용", ScreenText());
        Assert.True(GlobalManager.Instance.interactionButton.cg.alpha > 0f, "interact button shows");

        Play("press Interact", "wait 1.5");
        var ella = Npc(0);
        Assert.Equal(CamSide.Left, Camera.main.GetComponent<CamPivotChanger>().currentState);
        Assert.True(ella.transform.forward.x < -0.8f, "Ella faces the player: " + ella.transform.forward);
        Assert.True(PlayerMovement.Instance.model.transform.forward.x > 0.8f, "the player faces Ella");
        var talk = (TalkBoxWindow)Window(WindowName.TalkWindow);
        Assert.Equal("엘라", talk.rightTitle.text);
        Assert.Equal(Color.yellow, talk.rightTitle.GetComponent<Outline>().effectColor);
        Assert.False(PlayerMovement.Instance.isActiveControl);

        TapThrough();
        // Ella_01 ends on its last entry "#Choice Ella_Choice_01": never typed, it opens the choices.
        string screen = ScreenText();
        Assert.Contains("[Choice3] \"다른 용무\"", screen);
        Assert.DoesNotContain("Ella_Choice_01\"", screen);
        Assert.Contains("TmeetElla", Quests.triggers);
    }

    /// <summary>Every "#" command an Ella choice leads to (InteractionableWindow.SwitchWindow).</summary>
    [Theory]
    [InlineData("Choice0", "Title: \"또 궁금한 거 있어?\"", false)]            // #Talking, back to #Choice with its title
    [InlineData("Choice1", "[Window MakingWindow]", false)]                   // #Making
    [InlineData("Choice2", "[StageButton(Clone)] \"1-1 버려진 공장\"", false)]  // #Stage
    [InlineData("Choice3", "Title: \"다른 용무가 있어?\"", false)]              // #Choice
    [InlineData("Choice3 Choice1", "Enemy TrainingBot", true)]                // #Spawn
    [InlineData("Choice3 Choice2", "Talk: \"여기는 본부. 통신 상태 양호.\"", true)]  // #Calling
    [InlineData("Choice3 Choice3 Choice0", "Body: \"오늘의 공지: 공장 지역 출입 주의!\"", true)]  // #Msg
    [InlineData("Choice3 Choice3 Choice1", "Title: \"광장 순찰\"", false)]      // #Quest
    [InlineData("Choice3 Choice3 Choice2", "Title: \"다음에 또 봐.\"", true)]   // #End
    public void ChoicesLeadToTheirCommand(string clicks, string shown, bool ends)
    {
        Boot("Town");
        TalkToElla();
        TapThrough();
        foreach (string c in clicks.Split(' ')) Play("click " + c, "wait 0.4");
        if (clicks == "Choice0")
        {
            for (int i = 0; i < 6 && !WindowMgr.Instance.playerMoniterPanel.activeSelf; i++) Play("tap", "wait 0.2");
            Assert.True(WindowMgr.Instance.playerMoniterPanel.activeSelf, "Ella_Talk_02 turns the monitor on");
            TapThrough();
            Assert.False(WindowMgr.Instance.playerMoniterPanel.activeSelf, "and off again");
        }
        Play("wait 2");
        Assert.Contains(shown, ScreenText());
        Assert.Equal(ends, PlayerMovement.Instance.isActiveControl);
    }

    [Fact]
    public void MissingTableKeyIsLoggedAndTheChoiceWindowCloses()
    {
        Boot("Town");
        TalkToElla();
        TapThrough();
        var choice = (ChoicesWindow)Window(WindowName.ChoiceWindow);
        // No data names a missing key, so a caller's command is run directly.
        choice.SwitchWindow("#Choice", "NoSuchChoice");
        Play("wait 0.5");
        Assert.Contains("Wrong KeyNoSuchChoice", Host.Log);
        Assert.False(choice.gameObject.activeSelf);
    }

    [Fact]
    public void TalkRightAfterTheTownLoadsTurnsTheCamera()
    {
        Stage1Cleared();
        // The town starts the player by the commander; the talk comes within its first second.
        Play("load Town", "move 0 1", "wait 0.4", "release", "press Interact", "wait 1.5");
        Assert.Equal(CamSide.Right, Camera.main.GetComponent<CamPivotChanger>().currentState);
        Assert.Contains("Title: \"공장 지역 탈환\"", ScreenText());
    }

    [Fact]
    public void OneLineTalkEndsOnATap()
    {
        Boot("Town");
        GameObject.Find("SquareZone").GetComponent<TriggerField>().dialogueKey = "Call_Town";   // a talk of one line
        Play("wait 0.5", "move -1 0", "wait 1.2", "release", "wait 2");
        Assert.Contains("TalkBox: \"저기! 정비소는 광장 왼쪽이야.\"", ScreenText());
        Play("tap", "wait 2");
        Assert.False(Window(WindowName.TalkWindow).gameObject.activeSelf);
        Assert.True(PlayerMovement.Instance.isActiveControl);
    }

    // ---------- job 9: quests ----------

    [Fact]
    public void QuestIsAutoAcceptedCompletedByTalkAndHandedIn()
    {
        Boot("Town");
        TalkToElla();
        TapThrough();
        Play("click Choice3", "wait 0.4", "click Choice3", "wait 0.4", "click Choice2", "wait 2");   // 작별한다
        Assert.Contains("Q_First", Quests.currentQuests);                       // auto-accepted on TmeetElla
        Assert.Contains("QuestionMark(Clone) over Ella", ScreenText());         // the marks come back after a talk

        TalkToCommander();
        TapThrough();                                                           // Cmd_01 adds TreportCommander
        Play("wait 2");
        Assert.Contains("Q_First", Quests.completableQuests);
        string screen = ScreenText();
        Assert.Contains("Count: \"1\"", screen);
        Assert.Contains("ExclamationMark(Clone) over Commander", screen);

        Play("press Interact", "wait 1.5", "click Complete", "wait 0.4");       // one to hand in: straight to the quest
        TapThrough();
        Play("wait 2");
        Assert.Contains("Q_First", Quests.completedQuests);
        Assert.Equal(10, PlayerMovement.Instance.pInventory.GetItemCount(20001));
        Assert.True(PlayerMovement.Instance.playerLevel > 1, "50 exp raised the level");
        // Tq_first_done switches the commander's NPC set and unlocks Q_Stage1.
        Assert.Equal(NPCInteraction.Choices, Npc(1).firstInteraction);
        Assert.Equal("Cmd_Choice_01", Npc(1).interactionName);
        Assert.Contains("Q_Stage1", Npc(1).acceptableQuests);

        Play("click QuestLog", "wait 0.3", "click CompletedQuest", "wait 0.3");          // the quest log
        string log = ScreenText();
        Assert.Contains("[CompletedQuest(Clone)] \"대장에게 인사하기 (완료)\"", log);
        Assert.Contains("Body: \"엘라의 말대로 대장에게 가서 합류를 보고하자.\"", log);
    }

    [Fact]
    public void AcceptOnlyQuestOffersNoRefuseAndAcceptingStartsTheStage()
    {
        Boot("Town");
        // The earlier quests' triggers, as a save would hold them; the town loads again on them.
        Quests.AddTrigger("TmeetElla");
        Quests.AddTrigger("Tq_first_done");
        Play("load Town", "wait 0.5");

        TalkToElla();                                                           // Ella offers Q_Patrol: both buttons
        Play("click QuestButton", "wait 0.4", "click QuestListButton", "wait 0.4");
        string screen = ScreenText();
        Assert.Contains("[Accept]", screen);
        Assert.Contains("[Refuse]", screen);
        Play("click Refuse", "wait 2");
        Assert.Contains("퀘스트를 거절했다.", ScreenText());
        Assert.Contains("Q_Patrol", Quests.unAcceptedQuests);

        TalkToCommander();
        Play("click QuestButton", "wait 0.4", "click QuestListButton", "wait 0.4");
        screen = ScreenText();
        Assert.Contains("Title: \"공장 지역 탈환\"", screen);
        Assert.Contains("[Accept]", screen);
        Assert.DoesNotContain("[Refuse]", screen);
        Play("click Accept", "wait 0.4");
        TapThrough();
        Assert.Contains("Q_Stage1", Quests.currentQuests);
        Assert.True(Window(WindowName.StageSelectWindow).gameObject.activeSelf, "Q_Stage1_Accept ends on #Stage");
    }

    /// <summary>The town with Q_Stage1 taken and what the stage's clear talk (Stage1_Clear) adds, and its end's check.</summary>
    static void Stage1Cleared()
    {
        Boot("Town");
        Quests.AddTrigger("TmeetElla");
        Quests.AddTrigger("Tq_first_done");
        Play("wait 0.5");
        Quests.AcceptQuest("Q_Stage1");
        Quests.AddTrigger("TstageClear_01");
        Quests.CheckQuestComplete();
    }

    [Fact]
    public void StageClearQuestStartsAtTheCommanderCallsAndGivesACore()
    {
        Stage1Cleared();
        Play("load Town", "wait 1");

        Assert.Contains("Q_Stage1", Quests.completableQuests);
        Assert.Equal(new Vector3(6, 0, 6), PlayerMovement.Instance.transform.position);   // start point "Town_Commander"
        string screen = ScreenText();
        Assert.Contains("Talk: \"잘했다. 마을로 돌아와 보고하라.\"", screen);                // its calling
        Assert.Contains("ExclamationMark(Clone) over Commander", screen);

        Play("move 0 1", "wait 1", "release", "wait 0.3", "press Interact", "wait 1.5", "click Complete", "wait 0.4");
        TapThrough();
        Play("wait 2");
        Assert.Contains(21001, PlayerMovement.Instance.pInventory.coreInventory);            // ids from 21000: a core
        Assert.Equal(0, PlayerMovement.Instance.pInventory.GetItemCount(21001));
        Assert.Contains("공장에서 돌아왔구나!", Npc(0).randomDialouge);                         // Tq_stage1_done's NPC set
    }

    [Fact]
    public void NewerQuestManagerAndTablesTakeOverFromTheOlder()
    {
        Boot("Town");
        Play("wait 0.5");
        // A second set wakes, as a scene holding them brings it; its Awake destroys the older ones at
        // the end of that frame.
        var old = TextJsonData.Instance;
        var g = new GameObject("Managers");
        g.SetActive(false);
        var data = g.AddComponent<TextJsonData>();
        (data.textDialougeData, data.textChoiceData, data.textQuestData) = (old.textDialougeData, old.textChoiceData, old.textQuestData);
        (data.textStageData, data.textNpcsData, data.textItemsData) = (old.textStageData, old.textNpcsData, old.textItemsData);
        g.AddComponent<NPCMgr>();
        var quests = g.AddComponent<QuestMgr>();
        quests.stackUI = Quests.stackUI;
        IEnumerator Wake() { yield return null; g.SetActive(true); }       // inside a frame, as a scene wakes
        WindowMgr.Instance.StartCoroutine(Wake());
        Play("wait 0.5");
        Assert.Same(data, TextJsonData.Instance);
        Assert.Same(quests, Quests);
        TalkToElla();
        Assert.Contains("엘라", ((TalkBoxWindow)Window(WindowName.TalkWindow)).rightTitle.text);
        Assert.Contains("TmeetElla", quests.triggers);
    }

    // ---------- job 10: trigger zones ----------

    [Fact]
    public void SquareZoneTalkCompletesAQuestAndOpensTheNextField()
    {
        Boot("Town");
        var exit = GameObject.Find("SquareExit").GetComponent<Collider>();
        Quests.AddTrigger("TmeetElla");
        Play("wait 0.5");
        Quests.AcceptQuest("Q_Patrol");                                         // as Ella's quest window does
        Play("move -1 0", "wait 1.2", "release", "wait 0.3");
        Assert.True(Window(WindowName.TalkWindow).gameObject.activeSelf);
        Assert.False(PlayerMovement.Instance.isActiveControl);
        TapThrough();
        Assert.Contains("TpatrolDone", Quests.triggers);
        Assert.Contains("Q_Patrol", Quests.completableQuests);
        Play("wait 2");
        Assert.Contains("ExclamationMark(Clone) over Ella", ScreenText());     // the open marks are rebuilt
        Assert.False(exit.isTrigger);
        Play("wait 0.5", "move 1 0", "wait 1", "release", "wait 1.5");
        Assert.True(exit.isTrigger, "the next field opens a second after the exit");
    }

    [Theory]
    [InlineData("Town", "move 0 -1|wait 1.2", "Talk: \"저기! 정비소는 광장 왼쪽이야.\"")]          // CallingField
    [InlineData("Town", "move -1 0|wait 0.4|move 0 1|wait 3.2", "Body: \"이 앞은 공장 지역이다.\"")]  // TriggerField Msg
    [InlineData("Stage1", "move 1 0.2|wait 2.6", "Screen: \"[모니터]\"")]                          // TriggerPlayerMoniter
    public void ZonesOpenTheirWindowOnEntry(string scene, string walk, string shown)
    {
        Boot(scene);
        Play("wait 0.5");
        Play(walk.Split('|'));
        Play("release", "wait 0.3");
        Assert.Contains(shown, ScreenText());
    }

    // ---------- job 21: stage select and return ----------

    [Fact]
    public void StageWindowLoadsTheStageAndTheLobbyReturnsToTown()
    {
        Boot("Town");
        TalkToElla();
        TapThrough();
        Play("click Choice2", "wait 0.4", "click StageBack", "wait 2");
        Assert.False(Window(WindowName.StageSelectWindow).gameObject.activeSelf);
        Assert.True(PlayerMovement.Instance.isActiveControl, "back ends the talk");

        Play("press Interact", "wait 1.5", "click Choice2", "wait 0.4", "click StageButton", "wait 3");
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);
        string screen = ScreenText();
        Assert.DoesNotContain("NPC ", screen);
        Assert.Contains(" Battle", screen);

        Play("click Option", "wait 0.3", "click ToLobby", "wait 0.3", "click QuitYes", "wait 3");
        Assert.Equal("Town", SceneManager.GetActiveScene().name);
        Assert.Contains("NPC Ella", ScreenText());
        Assert.True(PlayerMovement.Instance.isActiveControl);
        Assert.True(Window(WindowName.SpeechBubble).gameObject.activeSelf, "the NPCs' bubbles come back");
    }

    // ---------- job 22: message windows ----------

    [Fact]
    public void MessageClosesOnATapOnlyAfterItsTime()
    {
        Boot("Town");
        Play("wait 0.5", "move 0 1", "wait 1.6", "release", "wait 0.3", "press Interact", "wait 1.5");
        TapThrough();
        Play("click Choice3", "wait 0.4", "click Choice3", "wait 0.4", "click Choice0");   // Msg_Board, 2 s
        var msg = Window(WindowName.MsgWindow);
        Play("wait 1", "tap");
        Assert.True(msg.gameObject.activeSelf, "too early");
        Play("wait 1.2", "tap");
        Assert.False(msg.gameObject.activeSelf);
    }

    [Fact]
    public void YesNoWindowCallsItsHandlers()
    {
        Boot("Town");
        Play("wait 0.5");
        // Nothing in the game opens it; a caller opens it and sets the handlers.
        var box = (MsgButtonWindow)WindowMgr.Instance.Open((int)WindowName.MsgButtonWindow, true);
        int yes = 0, no = 0;
        box.onClickButtonYes = () => yes++;
        box.onClickButtonNo = () => no++;
        box.SetTitle("저장할까요?");
        Assert.Contains("Title: \"저장할까요?\"", ScreenText());
        Play("click Yes", "click No", "click No");
        Assert.Equal((1, 2), (yes, no));
        box.onClickButtonYes = null;
        Play("click Yes");                                                      // a missing handler does nothing
        Assert.Equal(1, yes);
    }

    [Fact]
    public void InformationTabsShowOneContentAndBackSaves()
    {
        Boot("Town");
        Play("wait 0.5", "click Menu", "wait 0.3");
        var info = (InformationWindow)Window(WindowName.InformationWindow);
        Assert.True(info.contents[0].activeSelf);
        Play("click TabCores", "wait 0.3");
        Assert.False(info.contents[0].activeSelf);
        Assert.True(info.contents[1].activeSelf);
        Assert.False(info.taps[1].interactable);
        Assert.False(PlayerPrefs.HasKey("Inventory"));
        Play("click InfoBack", "wait 0.5");
        Assert.False(info.gameObject.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Inventory") && PlayerPrefs.HasKey("SkillSlots") && PlayerPrefs.HasKey("ActiveSkills"));
    }
}
