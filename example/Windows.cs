/*
 * Builds the game's windows in code: BuildWindows creates each window under root, registers it in
 * wm.windows through Win, fills the fields that window's own code reads and wires button listeners
 * to its methods. Templates that windows copy at runtime are built under prefabs rather than
 * inside a window. The information window's four tab panels come from BuildCoreTab,
 * BuildSkillListTab and BuildSlotTab. Each tab keeps its pop-ups in an array whose order must
 * match the indices its back buttons pass. BuildWindows returns the option window to its caller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every window of WindowMgr, at its WindowName index, closed at start (the speech bubbles stay
/// open), with the buttons' onClick lists a scene would hold.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Creates a window object, adds a component of type T to it and stores it in wm.windows at the
    /// enum's integer value. WindowMgr reaches each window by that slot, so wm.windows must already
    /// be long enough for every WindowName passed here. The window starts hidden unless open is
    /// true.
    /// </summary>
    static T Win<T>(WindowMgr wm, WindowName index, Transform parent, bool open = false) where T : BasicWindow
    {
        var w = Ui(index.ToString(), parent, open).AddComponent<T>();
        wm.windows[(int)index] = w;
        return w;
    }

    static NameColor Name(string name, Color color) { return new NameColor { cName = name, color = color }; }

    static OptionWindow BuildWindows(WindowMgr wm, Transform root, PlayerSlotSystem[] slots)
    {
        var msg = Win<MsgWindow>(wm, WindowName.MsgWindow, root);
        msg.titleText = Txt("Title", msg.transform);
        msg.bodyText = Txt("Body", msg.transform);
        msg.windowImage = Img("Image", msg.transform);

        var talk = Win<TalkBoxWindow>(wm, WindowName.TalkWindow, root);
        // Five name and colour pairs for the talk box. The last pair has an empty name and white.
        talk.nameColor = new[] { Name("엘라", Color.yellow), Name("대장", Color.red), Name("나", Color.cyan), Name("본부", Color.green), Name("", Color.white) };
        talk.leftTitlePanel = Ui("LeftName", talk.transform);
        talk.leftTitle = Txt("Text", talk.leftTitlePanel.transform);
        // Both title texts get an Outline component.
        talk.leftTitle.gameObject.AddComponent<Outline>();
        talk.rightTitlePanel = Ui("RightName", talk.transform);
        talk.rightTitle = Txt("Text", talk.rightTitlePanel.transform);
        talk.rightTitle.gameObject.AddComponent<Outline>();
        talk.talkBox = Txt("TalkBox", talk.transform);

        var choice = Win<ChoicesWindow>(wm, WindowName.ChoiceWindow, root);
        choice.title = Txt("Title", choice.transform);
        choice.choiceButtons = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // The lambda captures this per-iteration copy. If it captured i, all four buttons
            // would read i after the loop ended and call Choice(4).
            int k = i;
            choice.choiceButtons[i] = Btn("Choice" + i, choice.transform, () => choice.Choice(k), "");
        }
        choice.questButton = Btn("QuestButton", choice.transform, choice.OnClickQuestButton, "퀘스트").gameObject;
        choice.animator = choice.gameObject.AddComponent<Animator>();
        choice.animator.AddLayer("Base");
        choice.animator.AddState("Show", 1f, true);

        // The information window: stats, core slots, learned skills, skill slots.
        var info = Win<InformationWindow>(wm, WindowName.InformationWindow, root);
        // These arrays run in parallel with info.taps and info.contents. Index 0 is stats, 1 is
        // cores, 2 is skills and 3 is slots, matching the contents filled below. The tab buttons
        // get no listener here.
        string[] tabs = { "TabStats", "TabCores", "TabSkills", "TabSlots" };
        string[] labels = { "능력치", "코어", "스킬", "슬롯" };
        info.taps = new Button[4];
        info.contents = new GameObject[4];
        for (int i = 0; i < 4; i++) info.taps[i] = Btn(tabs[i], info.transform, null, labels[i]);
        Btn("InfoBack", info.transform, info.BackButton, "닫기");

        // This panel is created hidden, as are the other three tab panels.
        var stats = Ui("StatsPanel", info.transform, false).AddComponent<StatsWindow>();
        stats.powerText = Txt("Power", stats.transform);
        stats.healthText = Txt("Health", stats.transform);
        stats.armorText = Txt("Armor", stats.transform);
        info.contents[0] = stats.gameObject;
        info.contents[1] = BuildCoreTab(info.transform);
        info.contents[2] = BuildSkillListTab(info.transform);
        info.contents[3] = BuildSlotTab(info.transform, slots);

        var opt = Win<OptionWindow>(wm, WindowName.OptionWindow, root);
        // Each slider runs from 0 to 1 and starts at 1, the same default GlobalAudioManager uses.
        // The slider value v is discarded because the handlers take no argument.
        opt.masterVolSlider = Sld("MasterVol", opt.transform, 0f, 1f, 1f, v => opt.OnChangeMasterVolume());
        opt.bgmVolSlider = Sld("BgmVol", opt.transform, 0f, 1f, 1f, v => opt.OnChangeBGMVolume());
        opt.seVolSlider = Sld("SeVol", opt.transform, 0f, 1f, 1f, v => opt.OnChangeSEVolume());
        // All three buttons call OpenPopUp, and only the index 0, 1 or 2 tells them apart. They
        // share the single quitPopUp built below.
        Btn("ToLobby", opt.transform, () => opt.OpenPopUp(0), "마을로");
        Btn("QuitGame", opt.transform, () => opt.OpenPopUp(1), "게임 종료");
        Btn("ToTitle", opt.transform, () => opt.OpenPopUp(2), "타이틀로");
        Btn("OptionBack", opt.transform, opt.BackButton, "닫기");
        opt.quitPopUp = Ui("QuitPopUp", opt.transform, false);
        Txt("Ask", opt.quitPopUp.transform, "정말 나가시겠습니까?");
        // This button gets no listener here. This field is the only reference to it.
        opt.quitPopUpYesBUtton = Btn("QuitYes", opt.quitPopUp.transform, null, "예");
        Btn("QuitNo", opt.quitPopUp.transform, opt.ClosePopUp, "아니오");

        var qw = Win<QuestWindow>(wm, WindowName.QuestWindow, root);
        qw.title = Txt("Title", qw.transform);
        qw.body = Txt("Body", qw.transform);
        qw.reward = Txt("Reward", qw.transform);
        // Refuse first: SetQuestInfo hides element 0 for accept-only quests.
        qw.atStartQuestObjects = new[] { Btn("Refuse", qw.transform, qw.RefuseButton, "거절").gameObject, Btn("Accept", qw.transform, qw.AcceptButton, "수락").gameObject };
        qw.atEndQuestObjects = Btn("Complete", qw.transform, qw.OnComplete, "완료").gameObject;

        var stage = Win<StageSelectWindow>(wm, WindowName.StageSelectWindow, root);
        // Built under prefabs rather than inside the window, as a template for the stage list.
        stage.prefabStageButton = Btn("StageButton", prefabs, null, "").gameObject;
        stage.stageListView = Ui("StageList", stage.transform).transform;
        Btn("StageBack", stage.transform, stage.BackButton, "돌아가기");

        var add = Win<AdditionalChoiceWindow>(wm, WindowName.AdditionalWindow, root);
        // AdditionalChoiceWindow.SetButtons instantiates copies of this template into
        // questListView. It reuses them on later calls and hides the spares.
        add.prefabQuestButton = Btn("QuestListButton", prefabs, null, "").gameObject;
        add.questListView = Ui("QuestList", add.transform).transform;

        var my = Win<MyQuestWindow>(wm, WindowName.MyQuestWindow, root);
        my.currentQuestButton = Btn("CurrentQuest", prefabs, null, "").gameObject;
        my.completedQuestButton = Btn("CompletedQuest", prefabs, null, "").gameObject;
        my.questListView = Ui("QuestList", my.transform).transform;
        // The quest details panel starts hidden inside the quest list window.
        my.questInfo = Ui("QuestInfo", my.transform, false);
        my.title = Txt("Title", my.questInfo.transform);
        my.body = Txt("Body", my.questInfo.transform);
        my.reward = Txt("Reward", my.questInfo.transform);
        Btn("MyQuestBack", my.transform, my.BackButton, "닫기");

        var learn = Win<SkillSelectWindow>(wm, WindowName.SkillSelectWindow, root);
        learn.questionIcon = Icon("Icons/Question");
        learn.leftButton = Btn("LearnSkill", learn.transform, null);
        learn.leftButtonIcon = Img("Icon", learn.leftButton.transform);
        learn.leftButtonComposeIcon = Img("ComposeIcon", learn.leftButton.transform);
        learn.leftButtonText = Txt("Name", learn.leftButton.transform);
        learn.leftButtonDescription = Txt("Description", learn.leftButton.transform);
        Btn("SkillSelectBack", learn.transform, learn.BackBtn, "닫기");

        // The only window created open. maxCount and time below set how many bubbles it shows and
        // how long each one lasts.
        var bubbles = Win<SpeechBubbleWindows>(wm, WindowName.SpeechBubble, root, true);
        var bubble = Ui("SpeechBubble", prefabs).AddComponent<SpeechBubble>();
        bubble.body = Txt("Body", bubble.transform);
        bubble.time = 3f;
        bubbles.speechBubble = bubble.gameObject;
        bubbles.maxCount = 3;

        var marks = Win<MarkWindow>(wm, WindowName.MarkWindow, root);
        marks.questionMark = Ui("QuestionMark", prefabs);
        // Both mark templates are built the same way: a Mark component plus a text child holding
        // "?" or "!".
        marks.questionMark.AddComponent<Mark>();
        Txt("Text", marks.questionMark.transform, "?");
        marks.exclamationMark = Ui("ExclamationMark", prefabs);
        marks.exclamationMark.AddComponent<Mark>();
        Txt("Text", marks.exclamationMark.transform, "!");
        marks.maxCount = 4;

        var call = Win<CallingWindow>(wm, WindowName.CallingWindow, root);
        call.nameText = Txt("Name", call.transform);
        call.talkText = Txt("Talk", call.transform);

        var make = Win<MakingWindow>(wm, WindowName.MakingWindow, root);
        make.prefabMakingBtn = ListButton("MakingButton", prefabs);
        make.makableListView = Ui("MakableList", make.transform).transform;
        make.yourMoney = Txt("Money", make.transform);
        Btn("MakingExit", make.transform, make.ExitMaking, "나가기");
        var making = Ui("MakingPopUp", make.transform);
        make.coreImage = Img("CoreImage", making.transform);
        make.makingName = Txt("Name", making.transform);
        make.makingDescription = Txt("Description", making.transform);
        make.howManyCore = Txt("Cost", making.transform);
        make.makeBtn = Btn("Make", making.transform, null, "");
        // Passing true lets the search find the label even if it sits on an inactive child.
        make.makeBtnText = make.makeBtn.GetComponentInChildren<Text>(true);
        Btn("MakingCancel", making.transform, () => make.BackFromPopUps(0), "취소");
        var done = Ui("CompletePopUp", make.transform);
        make.compliteMaking = Txt("Text", done.transform);
        Btn("CompleteOk", done.transform, () => make.BackFromPopUps(1), "확인");
        // The order must match the BackFromPopUps calls above: index 0 is the making pop-up and
        // index 1 is the completion pop-up.
        make.popUps = new[] { making, done };

        var yesNo = Win<MsgButtonWindow>(wm, WindowName.MsgButtonWindow, root);
        yesNo.title = Txt("Title", yesNo.transform);
        yesNo.body = Txt("Body", yesNo.transform);
        yesNo.foot = Txt("Foot", yesNo.transform);
        Btn("Yes", yesNo.transform, yesNo.OnClickYes, "예");
        Btn("No", yesNo.transform, yesNo.OnClickNo, "아니오");
        return opt;
    }

    // The tabs' pop-ups are open in the scene: the tabs fill their lists in Awake, then close them in OnEnable.

    /// <summary>RebellTap: three core slots (slot 1 open, 2 and 3 locked) and its three pop-ups.</summary>
    static GameObject BuildCoreTab(Transform parent)
    {
        // The panel is created hidden.
        var tap = Ui("CorePanel", parent, false).AddComponent<RebellTap>();
        tap.prefabChoiceBtn = ListButton("CoreChoiceButton", prefabs);
        tap.nullIcon = Icon("Icons/EmptyCore");
        tap.totalAttack = Txt("TotalAttack", tap.transform);
        tap.totalHealth = Txt("TotalHealth", tap.transform);
        tap.totalArmnor = Txt("TotalArmor", tap.transform);
        tap.totalAttackSpeed = Txt("TotalAttackSpeed", tap.transform);
        tap.totalMoveSpeed = Txt("TotalMoveSpeed", tap.transform);
        tap.coreName = Txt("CoreName", tap.transform);
        tap.coreDescription = Txt("CoreDescription", tap.transform);
        tap.coreSlotImages = new Image[3];
        tap.coreSlotLockedObjects = new GameObject[3];
        // Core counts per slot, parallel to coreSlotImages and coreSlotLockedObjects. Slot 0 needs
        // 0 cores, slot 1 needs 10 and slot 2 needs 20.
        tap.requireCoreCount = new[] { 0, 10, 20 };
        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy, so each slot button opens its own index.
            int k = i;
            var slot = Btn("CoreSlot" + i, tap.transform, () => tap.OpenSlot(k));
            // The slot's own button Image is used as the slot picture.
            tap.coreSlotImages[i] = slot.GetComponent<Image>();
            // Each slot gets a Locked child that the tab can show or hide.
            tap.coreSlotLockedObjects[i] = Ui("Locked", slot.transform);
        }
        var list = Ui("CoreListPopUp", tap.transform);
        tap.myCoreView = Ui("MyCores", list.transform).transform;
        tap.changeEmptyBtn = Btn("Unequip", list.transform, null, "해제");
        Btn("CoreListBack", list.transform, () => tap.BackFromPopUp(0), "닫기");
        var confirm = Ui("CoreConfirmPopUp", tap.transform);
        tap.changeText = Txt("Text", confirm.transform);
        tap.changeOkBtn = Btn("CoreConfirmYes", confirm.transform, null, "교체");
        Btn("CoreConfirmNo", confirm.transform, () => tap.BackFromPopUp(1), "취소");
        var open = Ui("OpenSlotPopUp", tap.transform);
        tap.yourCores = Txt("YourCores", open.transform);
        tap.openCoreTextBody = Txt("Body", open.transform);
        tap.openOkBtn = Btn("OpenSlotYes", open.transform, null, "");
        tap.openOkText = tap.openOkBtn.GetComponentInChildren<Text>(true);
        Btn("OpenSlotNo", open.transform, () => tap.BackFromPopUp(2), "취소");
        // The order must match the BackFromPopUp indices wired above: 0 is the core list, 1 is the
        // change confirmation and 2 is the open-slot pop-up.
        tap.popUps = new[] { list, confirm, open };
        return tap.gameObject;
    }

    /// <summary>MelodyTap: one button a skill of GlobalSkillManager (learned or not).</summary>
    static GameObject BuildSkillListTab(Transform parent)
    {
        var tap = Ui("SkillPanel", parent, false).AddComponent<MelodyTap>();
        // All six arrays share this length, one entry per skill button.
        const int n = 3;
        tap.activeSkillBtns = new Button[n];
        tap.activeSkillBtnImages = new Image[n];
        tap.activeSkillComposeBtnImages = new Image[n];
        tap.activeSkillBtnLearndImages = new GameObject[n];
        tap.activeSkillBtnNotLearndImages = new GameObject[n];
        tap.activeSkillBtnLearnableImages = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            var b = tap.activeSkillBtns[i] = Btn("SkillInfo" + i, tap.transform, null);
            tap.activeSkillBtnImages[i] = Img("Icon", b.transform);
            tap.activeSkillComposeBtnImages[i] = Img("ComposeIcon", b.transform);
            // Each button starts with its compose icon turned off and its Composable label hidden.
            // Its Learned and NotLearned labels both start visible.
            tap.activeSkillComposeBtnImages[i].enabled = false;
            tap.activeSkillBtnLearndImages[i] = Txt("Learned", b.transform, "습득").gameObject;
            tap.activeSkillBtnNotLearndImages[i] = Txt("NotLearned", b.transform, "미습득").gameObject;
            tap.activeSkillBtnLearnableImages[i] = Txt("Composable", b.transform, "조합 가능").gameObject;
            tap.activeSkillBtnLearnableImages[i].SetActive(false);
        }
        tap.skillName = Txt("SkillName", tap.transform);
        tap.SkillDescription = Txt("SkillDescription", tap.transform);
        tap.skillPoint = Txt("SkillPoints", tap.transform);
        return tap.gameObject;
    }

    /// <summary>SkillTap: the joystick skill slots and the change / confirm pop-ups.</summary>
    static GameObject BuildSlotTab(Transform parent, PlayerSlotSystem[] joySlots)
    {
        var tap = Ui("SlotPanel", parent, false).AddComponent<SkillTap>();
        tap.joyStickSlots = joySlots;
        tap.nullIcon = Icon("Icons/EmptySlot");
        tap.normalSkillBtn = Btn("ShowNormal", tap.transform, tap.ShowNormalSkillSlots, "일반");
        tap.composeSkillBtn = Btn("ShowCompose", tap.transform, tap.ShowComposeSkillSlots, "조합");
        // One button per joystick slot, so a zero-length joySlots array gives a tab with no slot
        // buttons.
        tap.slots = new Button[joySlots.Length];
        for (int i = 0; i < joySlots.Length; i++) tap.slots[i] = Btn("EquipSlot" + i, tap.transform, null);
        tap.prefabSkillChangeButton = ListButton("SkillChangeButton", prefabs);
        var change = Ui("SkillChangePopUp", tap.transform);
        tap.activeSkillView = Ui("ActiveSkills", change.transform).transform;
        tap.activeSkillOffBtn = Btn("SkillOff", change.transform, null, "해제");
        tap.passiveSkillView = Ui("PassiveSkills", change.transform).transform;
        tap.passiveSkillOffBtn = Btn("PassiveOff", change.transform, null, "해제");
        Btn("SkillChangeBack", change.transform, () => tap.BackFromPopUp(0), "닫기");
        var confirm = Ui("SkillConfirmPopUp", tap.transform);
        tap.popUpChangeText = Txt("Text", confirm.transform);
        tap.popUpChangeConfirmYes = Btn("SkillConfirmYes", confirm.transform, null, "장착");
        Btn("SkillConfirmNo", confirm.transform, () => tap.BackFromPopUp(1), "취소");
        // The order must match BackFromPopUp: 0 is the change pop-up and 1 is the confirmation.
        tap.popUps = new[] { change, confirm };
        // The passive slot arrays are set to zero length, not left null, so loops over them run
        // zero times.
        tap.passiveSkillSlotImages = new Image[0];
        tap.passiveSkillSlotBtns = new Button[0];
        return tap.gameObject;
    }
}
