/*
 * Moves quest keys through four lists (unAcceptedQuests, currentQuests, completableQuests,
 * completedQuests), with a set of string triggers deciding when quests are offered and completed.
 * Start seeds unAcceptedQuests with every key from TextJsonData and subscribes a fixed chain of
 * handlers to WindowMgr.InteractionEnd; InitQuest runs the same chain directly and then refreshes
 * the NPC marks. In that chain, quests whose triggers are all present are auto-accepted or offered
 * through NPCMgr, current quests whose conditions hold move to completableQuests, and the badge
 * and calling windows are refreshed. EndQuest grants the reward, moves the key to completedQuests
 * and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestMgr : MonoBehaviour 
{
    public delegate void QuestCompleteHandler(string key);
    /// <summary>
    /// Receives the key each time CompleteQuest moves a quest into completableQuests.
    /// </summary>
    public QuestCompleteHandler OnComplete;
    public QuestStackUI stackUI;

    static QuestMgr instance;
    public static QuestMgr Instance
    {
        get
        {
            return instance;
        }
    }

    public NPCMgr npcMgr;

    private string[] totalQuest;
    public HashSet<string> triggers = new HashSet<string>();
    public List<string> unAcceptedQuests = new List<string>();
    public List<string> currentQuests = new List<string>();
    public List<string> completableQuests = new List<string>();
    public List<string> completedQuests = new List<string>();

    void Awake()
    {
        // A newer QuestMgr takes over; Destroy removes the older component, so Instance refers to
        // the most recently awakened QuestMgr.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
        npcMgr = GetComponent<NPCMgr>();
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    IEnumerator Start() //WindowMgr이 뜨자마자 모든거 실행해주는거 yield없애면 DialougeUI가 WindowMgr보다 일찍 실행됨
    {
        yield return new WaitForEndOfFrame();
        totalQuest = TextJsonData.Instance.GetQuestKeyData();
        for(int i = 0;i < totalQuest.Length; i++)
        {
            unAcceptedQuests.Add(totalQuest[i]);
        }

        // Handlers run in subscription order. Each InteractionEnd first completes quests, then
        // reapplies NPC settings, distributes newly triggered quests, updates the badge count and
        // finally opens calling windows.
        WindowMgr.Instance.InteractionEnd += CheckQuestComplete;
        WindowMgr.Instance.InteractionEnd += npcMgr.CheckTriggerAndSetAllNpcs;
        WindowMgr.Instance.InteractionEnd += SetQuestToAll;
        WindowMgr.Instance.InteractionEnd += stackUI.SetQuestStack;
        WindowMgr.Instance.InteractionEnd += CallingQuestCompletable;
    }

    public void InitQuest()
    {
        CheckQuestComplete();
        npcMgr.CheckTriggerAndSetAllNpcs();
        SetQuestToAll();
        stackUI.SetQuestStack();
        CallingQuestCompletable();

        MarkWindow window = WindowMgr.Instance.Open((int)WindowName.MarkWindow, false) as MarkWindow;
        window.CloseAllMarks();
        window.SetMarkToNpcs();
        FirstChapterComplete();
    }

    public void CheckQuestComplete()
    {
        // Only StageClear and Talk quests complete here, when every trigger in arg1 is present.
        // CompleteQuest removes the key from currentQuests, so i is stepped back to revisit the
        // index the next key now occupies.
        for (int i = 0; i < currentQuests.Count; i++)
        {
            var quest = TextJsonData.Instance.GetQuest(currentQuests[i]);
            switch (quest.type)
            {
                case QuestType.StageClear:

                    if (CheckTriggers(quest.arg1))
                    {
                        CompleteQuest(quest.key);
                        i--;
                    }
                    break;

                case QuestType.Talk:

                    if (CheckTriggers(quest.arg1))
                    {
                        CompleteQuest(quest.key);
                        i--;
                    }
                    break;

                case QuestType.Kill:
                    break;

                case QuestType.Go:
                    break;

                case QuestType.Etc:
                    break;
            }
        }
    }

    public void SetQuestToAll()
    {
        for(int i = 0;i < unAcceptedQuests.Count; i++)
        {
            var quest = TextJsonData.Instance.GetQuest(unAcceptedQuests[i]);
            // A quest whose triggers are all present moves to currentQuests if autoAccept is set,
            // and otherwise is offered through its NPC. The i-- makes up for the Remove, as in
            // CheckQuestComplete.
            if (CheckTriggers(quest.triggers) && quest.autoAccept)
            {
                currentQuests.Add(quest.key);
                unAcceptedQuests.Remove(quest.key);
                i--;
            }
            else if (CheckTriggers(quest.triggers))
            {
                npcMgr.SetAcceptableQuest(quest.npc, quest.key);
            }
        }

        // Checking completion here lets a quest auto-accepted just above complete in the same
        // pass.
        CheckQuestComplete();
        
        // Every completable quest is registered with its NPC again on each call; NPCMgr's Contains
        // check keeps the lists free of duplicates.
        for(int i = 0; i < completableQuests.Count; i++)
        {
            var quest = TextJsonData.Instance.GetQuest(completableQuests[i]);

            npcMgr.SetCompletableQuest(quest.npc, quest.key);
        }
    }



    public void AcceptQuest(string key)
    {
        currentQuests.Add(key);
        unAcceptedQuests.Remove(key);
        // The quest's NPC stops offering it once it is current.
        npcMgr.RemoveAcceptableQuest(TextJsonData.Instance.GetQuest(key).npc, key);
    }

    public void CompleteQuest(string key)
    {
        if(OnComplete != null)
        {
            OnComplete(key);
        }
        completableQuests.Add(key);
        currentQuests.Remove(key);
    }

    public void EndQuest(string key)
    {
        PlayerMovement.Instance.GetExp(TextJsonData.Instance.GetQuest(key).exp);
        // Reward ids from 1 to 20999 go to AddItem with itemCount, ids of 21000 and above go to
        // AddCore without a count, and 0 or negative ids give no item. For example, item 21003
        // calls AddCore(21003), while item 500 with itemCount 3 calls AddItem(500, 3).
        if (TextJsonData.Instance.GetQuest(key).item < 21000 && TextJsonData.Instance.GetQuest(key).item > 0)
        {
            PlayerMovement.Instance.pInventory.AddItem(TextJsonData.Instance.GetQuest(key).item, TextJsonData.Instance.GetQuest(key).itemCount);
        }
        else if (TextJsonData.Instance.GetQuest(key).item >= 21000)
        {
            PlayerMovement.Instance.pInventory.AddCore(TextJsonData.Instance.GetQuest(key).item);
        }
        // The key moves from completableQuests to completedQuests, its NPC stops listing it, and
        // the quest state is saved before the achievement check.
        completedQuests.Add(key);
        completableQuests.Remove(key);
        npcMgr.RemoveCompletableQuest(TextJsonData.Instance.GetQuest(key).npc, key);
        SaveMgr.Instance.SaveQuest();
        FirstQuestComplete();
    }

    public bool CheckTriggers(string[] triggers)
    {
        // Returns true only if every trigger is present, so an empty array counts as satisfied.
        for(int i = 0; i < triggers.Length; i++)
        {
            if (!Instance.triggers.Contains(triggers[i]))
                return false;
        }
        return true;
    }

    public bool CheckTrigger(string trigger)
    {
        if (!Instance.triggers.Contains(trigger))
            return false;
        else
            return true;
    }

    public void AddTrigger(string trigger)
    {
        // The literal "0" is skipped and never stored. A trigger already present returns before
        // SaveTriggers, so a save happens only when the set grows.
        if (trigger == "0")
            return;

        if(CheckTrigger(trigger)) { return; }
        Instance.triggers.Add(trigger);
        SaveMgr.Instance.SaveTriggers();
    }

    public void RemoveTrigger(string trigger)
    {
        // Unlike AddTrigger, removal does not request a save.
        if(!CheckTrigger(trigger)) { Debug.Log("There is no trigger");  return; }
        Instance.triggers.Remove(trigger);
    }

    public void CallingQuestCompletable()
    {
        // A calling window opens for each completable quest whose calling key is not "0", showing
        // that key's dialogue, and this repeats on every InteractionEnd while the quest stays
        // completable.
        for(int i = 0; i < completableQuests.Count; i++)
        {
            if(TextJsonData.Instance.GetQuest(completableQuests[i]).calling != "0")
            {
                CallingWindow window = WindowMgr.Instance.Open((int)WindowName.CallingWindow, true) as CallingWindow;
                window.SetCallingInfo(TextJsonData.Instance.GetDialouge(TextJsonData.Instance.GetQuest(completableQuests[i]).calling));
            }
        }
    }

    public void FirstQuestComplete()
    {
        // Fires only while exactly one key is in completedQuests, which holds right after the
        // first EndQuest when the list started empty.
        if(completedQuests.Count == 1)
        {
            GooglePlayGameManager.Instance.Complete("ACHIEVEMENT_ID_FIRST_QUEST");
        }
    }

    public void FirstChapterComplete()
    {
        // Checked on every InitQuest, so the achievement call repeats whenever that trigger is
        // present.
        if (triggers.Contains("TstageClear_02"))
        {
            GooglePlayGameManager.Instance.Complete("ACHIEVEMENT_ID_CHAPTER_01");
        }
    }
}
