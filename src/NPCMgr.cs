/*
 * Applies NPC settings from TextJsonData to the current level's npcInteraction array, and keeps
 * each NPC's acceptable and completable quest lists in step with QuestMgr. QuestMgr drives it.
 * CheckTriggerAndSetAllNpcs runs when an interaction ends and picks the active setting groups by
 * trigger, while the quest methods run as quests are offered, accepted, completed and ended. The
 * methods that write to npcInteraction index it by NPC id and do nothing when the id is not below
 * its length.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCMgr : MonoBehaviour
{
    /// <summary>
    /// One NPC's configuration within a setting group, built by TextJsonData.JsonNpcToArr. The id
    /// is the NPC's index into npcInteraction, and trigger is read only from a group's first entry.
    /// </summary>
    public struct NpcSetting
    {
        public string trigger;
        public int id;
        public NPCInteraction interaction;
        public string name;
        public string[] randomTalk;
        public CamSide camSide;
    }

    // Start is called before the first frame update
    public void Start()
    {
        
    }

    

    public void CheckTriggerAndSetAllNpcs()
    {
        // Groups are visited in file order and each satisfied group overwrites the NPCs it lists.
        // So when groups 0 and 2 are both triggered and both set NPC 3, group 2's values are the
        // ones that remain.
        for (int i = 0; i < TextJsonData.Instance.GetNpcSetCount(); i++)
        {
            // Only the first entry's trigger gates the whole group.
            if (QuestMgr.Instance.CheckTrigger(TextJsonData.Instance.GetNpcSets(i)[0].trigger))
            {
                SetAllNpcInteraction(i);
            }
        }
    }

    public void SetAllNpcInteraction(int index) //누구 인터랙션을 설정할 지
    {
        NpcSetting[] npcSetting = TextJsonData.Instance.GetNpcSets(index);

        for(int i = 0; i < npcSetting.Length; i++)
        {
            SetNpcInteraction(npcSetting[i].id, npcSetting[i]);
        }
    }

    public void SetNpcInteraction(int id, NpcSetting setting) //어떤 인터랙션으로?
    {
        // Returns quietly when no level manager or interaction array is loaded, or when id is past
        // the array, so settings for NPCs absent from the current level are skipped.
        if (GlobalManager.Instance.currentLevelManager == null || GlobalManager.Instance.currentLevelManager.npcInteraction == null || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= 0
            || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= id)
            return;

        GlobalManager.Instance.currentLevelManager.npcInteraction[id].firstInteraction = setting.interaction;
        GlobalManager.Instance.currentLevelManager.npcInteraction[id].interactionName = setting.name;
        GlobalManager.Instance.currentLevelManager.npcInteraction[id].randomDialouge = setting.randomTalk;
        GlobalManager.Instance.currentLevelManager.npcInteraction[id].cameraSide = setting.camSide;
    }

    public void SetAcceptableQuest(int id, string questKey)
    {
        if (GlobalManager.Instance.currentLevelManager.npcInteraction.Length == 0 || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= id)
            return;
        // The Contains check keeps each quest key at most once per NPC list, which matters because
        // SetQuestToAll registers every triggered or completable quest again each time it runs.
        if (!GlobalManager.Instance.currentLevelManager.npcInteraction[id].acceptableQuests.Contains(questKey))
        {
            GlobalManager.Instance.currentLevelManager.npcInteraction[id].acceptableQuests.Add(questKey);
        }
    }
    public void SetCompletableQuest(int id, string questKey)
    {
        if (GlobalManager.Instance.currentLevelManager.npcInteraction.Length == 0 || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= id)
            return;
        if (!GlobalManager.Instance.currentLevelManager.npcInteraction[id].completableQuests.Contains(questKey))
        {
            GlobalManager.Instance.currentLevelManager.npcInteraction[id].completableQuests.Add(questKey);
        }
    }
    public void RemoveAcceptableQuest(int id, string questKey)
    {
        if (GlobalManager.Instance.currentLevelManager.npcInteraction.Length == 0 || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= id)
            return;
        // List.Remove does nothing when the key is absent, so removing a quest that was never
        // listed is harmless.
        GlobalManager.Instance.currentLevelManager.npcInteraction[id].acceptableQuests.Remove(questKey);
    }
    public void RemoveCompletableQuest(int id, string questKey)
    {
        if (GlobalManager.Instance.currentLevelManager.npcInteraction.Length == 0 || GlobalManager.Instance.currentLevelManager.npcInteraction.Length <= id)
            return;
        GlobalManager.Instance.currentLevelManager.npcInteraction[id].completableQuests.Remove(questKey);
        
    }

}
