/*
 * Base for windows in an interaction chain. SwitchWindow reads a command tag and either opens the
 * next window or ends the interaction. InteractionEnd is the common exit: it opens the message
 * window, fires the manager's InteractionEnd event, releases the control block after the
 * transition time and closes this window. The helpers look up their data in TextJsonData by the
 * key passed as nextName.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionableWindow : BasicWindow
{
    [Header("Camera Transition")]
    public float camTransitionTime = 1.5f;

    /// <summary>
    /// Tags must match exactly. "#Shop" does nothing, and an unknown tag logs and ends with the
    /// default transition. The arg1 default "0" means the default title to NextChoice and an empty
    /// message to InteractionEnd.
    /// </summary>
    public void SwitchWindow(string nextDo, string nextName, string arg1 = "0")
    {
        switch (nextDo)
        {
            case "#Talking":
                NextTalking(nextName);
                break;

            case "#Choice":
                NextChoice(nextName, arg1);
                break;

            case "#Quest":
                NextQuest(nextName);
                break;

            case "#Stage":
                NextStage();
                break;

            case "#Shop":
                break;

            case "#Making":
                NextMaking();
                break;

            case "#Msg":
                // The interaction ends without a transition first, so EndWithMsg sets its message
                // after the one InteractionEnd set.
                InteractionEnd(false, 0f);
                EndWithMsg(nextName);
                break;

            case "#Spawn":
                InteractionEnd(false, 0f);
                MonsterSpawn(nextName);
                break;

            case "#Calling":
                NextCalling(nextName);
                InteractionEnd(false, 0f);
                break;

            case "#End":
                InteractionEnd(transitionAtClose, camTransitionTime, arg1);
                break;

            default:
                Debug.Log("Error");
                InteractionEnd(transitionAtClose, camTransitionTime);
                break;
        }
    }

    /// <summary>
    /// TalkingBoxWindow로 넘어가는 메소드. 선택지에서만 실행하고 다른 곳에서는 직접 하지 않도록 한다.
    /// </summary>
    /// <param name="value">awakeValue에서 필요로하는 대화 텍스트를 가지고 온다.</param>
    protected void NextTalking(string value)
    {
        TalkBoxWindow window = WindowMgr.Instance.Open((int)WindowName.TalkWindow) as TalkBoxWindow;
        window.SetTalkingInfo(TextJsonData.Instance.GetDialouge(value));
    }

    /// <summary>
    /// ChoiseWindow로 넘어가며 다음 대화까지 계속 한다.
    /// </summary>
    /// <param name="value">필요로하는 선택지 데이터를 가져오는 인덱스</param>
    protected void NextChoice(string value, string title)
    {
        ChoicesWindow window = WindowMgr.Instance.Open((int)WindowName.ChoiceWindow) as ChoicesWindow;

        if (title == "0")
        {
            window.SetChoiceInfo(TextJsonData.Instance.GetChoice(value), "무엇을 할까?");
        }
        else
        {
            window.SetChoiceInfo(TextJsonData.Instance.GetChoice(value), title);
        }
    }

    protected void NextQuest(string value)
    {
        // The quest window opens only for a key in either list; any other key ends the interaction
        // with the "0" (empty) message.
        if (QuestMgr.Instance.unAcceptedQuests.Contains(value) || QuestMgr.Instance.completableQuests.Contains(value))
        {
            QuestWindow window = WindowMgr.Instance.Open((int)WindowName.QuestWindow) as QuestWindow;
            window.SetQuestInfo(TextJsonData.Instance.GetQuest(value));
        }
        else
        {
            InteractionEnd(transitionAtClose, camTransitionTime, "0");
        }
    }
    protected void NextStage()
    {
        WindowMgr.Instance.Open((int)WindowName.StageSelectWindow);
    }
    protected void NextMaking()
    {
        WindowMgr.Instance.Open((int)WindowName.MakingWindow);
    }

    /// <summary>
    /// 모든 상호작용 종료 시 실행되는 메소드. 적절한 창 이동 다음에 실행되어야 한다.
    /// </summary>
    protected void InteractionEnd(bool transition, float transitionTime, string _msg = " ")
    {
        // In a Battle level the transition is always skipped, which also zeroes transitionTime
        // below.
        if (GlobalManager.Instance.currentLevelManager.levelType == LevelType.Battle)
        {
            transition = false;
        }

        // "0" shows empty text for 999 seconds. Any other value, including the default single
        // space, is shown for 2 seconds.
        if (_msg == "0")
        {   
            MsgWindow window = WindowMgr.Instance.Open((int)WindowName.MsgWindow, true) as MsgWindow;
            window.SetMessage(string.Empty, string.Empty, false, 999f);
        }
        else
        {
            MsgWindow window = WindowMgr.Instance.Open((int)WindowName.MsgWindow, true) as MsgWindow;
            window.SetMessage(_msg, string.Empty, false, 2f);
        }

        WindowMgr.Instance.InteractionEnd.Invoke();
        if (transition == false)
        {
            transitionTime = 0;
        }
        // With transition off, control is released after 0 seconds, that is at once.
        WindowMgr.Instance.SetBlockControl(false, transitionTime);

        Close(transition);
    }

    protected void EndWithMsg(string value)
    {
        MsgWindow window = WindowMgr.Instance.Open((int)WindowName.MsgWindow, true) as MsgWindow;
        TalkingInfo[] talkingInfo = TextJsonData.Instance.GetDialouge(value);

        // Only the first dialogue entry is used; the flag passed on is true only when its side is
        // left.
        if (talkingInfo[0].side == TalkingSide.left)
        {
            window.SetMessage(talkingInfo[0].name, talkingInfo[0].talk, true, talkingInfo[0].time);
        }
        else
        {
            window.SetMessage(talkingInfo[0].name, talkingInfo[0].talk, false, talkingInfo[0].time);
        }
    }
    protected void MonsterSpawn(string name)
    {
        // Every field with a matching name spawns one monster, so duplicate names spawn one each
        // and no match spawns nothing.
        for (int i = 0; i < GlobalManager.Instance.currentLevelManager.spawnFields.Length; i++)
        {
            if (name == GlobalManager.Instance.currentLevelManager.spawnFields[i].fieldName)
            {
                GlobalManager.Instance.currentLevelManager.spawnFields[i].SpawnMonster(1);
            }
        }
    }

    protected void NextCalling (string name)
    {
        CallingWindow window = WindowMgr.Instance.Open((int)WindowName.CallingWindow, true) as CallingWindow;
        window.SetCallingInfo(TextJsonData.Instance.GetDialouge(name));
    }
}
