/*
 * Persists the player's progress under fixed PlayerPrefs keys as JSON. SaveAll writes the skill,
 * inventory, slot, quest and trigger groups and then flushes them. Start restores skills,
 * inventory and slots on its first frame. It then polls once per frame until QuestMgr has seeded
 * its lists, loads quests and triggers, and recomputes inventory stats before raising isLoaded.
 * Each loader returns early when its key is absent, so a first run keeps the scene's defaults. All
 * data is read from and written into PlayerMovement.Instance and QuestMgr.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Saves skills, inventory, slots, quests and triggers into PlayerPrefs as JSON and restores them
/// when the game starts. Levels wait for isLoaded before reading any of it.
/// </summary>
public class SaveMgr : MonoBehaviour
{
    static SaveMgr instance;
    public static SaveMgr Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Saved and restored by array position, so the order of this array must stay the same between
    /// saves.
    /// </summary>
    public PlayerSlotSystem[] joyStickSlots;

    [HideInInspector]
    public bool isLoaded;

    void Awake()
    {
        if (instance != null && instance != this)
            Destroy(instance);
        instance = this;
    }

    /// <summary>
    /// The static is cleared only while it still points here, so a newer SaveMgr keeps its
    /// registration.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Skills and slots are restored before the joystick slots read them (0.05 s after enable).
    /// Quests wait until QuestMgr has seeded its unaccepted list, since the saved ones move out of it.
    /// </summary>
    IEnumerator Start()
    {
        LoadSkills();
        LoadInventory();
        LoadSlots();

        // If the unaccepted list never fills, this loop runs on and isLoaded never becomes true.
        while (QuestMgr.Instance.unAcceptedQuests.Count == 0)
            yield return null;

        LoadQuest();
        LoadTriggers();
        // Runs after the inventory and core slots are restored, so the stats are rebuilt from the
        // loaded state.
        PlayerMovement.Instance.pInventory.InitStats();
        isLoaded = true;
    }

    public void SaveAll()
    {
        SaveSkills();
        SaveInventory();
        SaveSlots();
        SaveQuest();
        SaveTriggers();
        // The Set calls above only stage the values; this writes them to storage.
        PlayerPrefs.Save();
    }

    #region Skills
    public void SaveSkills()
    {
        PlayerSkill pSkill = PlayerMovement.Instance.pSkill;
        // Each learned skill becomes a pair [indexID, currentStack], e.g. two skills give
        // [[3,2],[0,1]].
        int[][] skills = new int[pSkill.playerActiveSkill.Count][];
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i] = new int[] { pSkill.playerActiveSkill[i].activeSkillIndexID, pSkill.playerActiveSkill[i].currentStack };
        }
        PlayerPrefs.SetInt("SkillPoints", pSkill.skillPoints);
        PlayerPrefs.SetString("ActiveSkills", JsonMapper.ToJson(skills));
    }

    void LoadSkills()
    {
        // Skill points are also read only when this key exists, since SaveSkills writes both
        // together.
        if (!PlayerPrefs.HasKey("ActiveSkills"))
            return;

        PlayerSkill pSkill = PlayerMovement.Instance.pSkill;
        pSkill.skillPoints = PlayerPrefs.GetInt("SkillPoints");
        // Cleared first so the loaded list replaces the default skills instead of adding to them.
        pSkill.playerActiveSkill.Clear();
        foreach (int[] skill in JsonMapper.ToObject<int[][]>(PlayerPrefs.GetString("ActiveSkills")))
        {
            ActiveSkillData data = new ActiveSkillData();
            data.activeSkillIndexID = skill[0];
            data.currentStack = skill[1];
            pSkill.playerActiveSkill.Add(data);
        }
    }
    #endregion

    #region Inventory
    public void SaveInventory()
    {
        PlayerInventory inven = PlayerMovement.Instance.pInventory;
        // 키가 문자열이어야 JSON 객체로 저장됨
        Dictionary<string, int> items = new Dictionary<string, int>();
        foreach (KeyValuePair<int, int> item in inven.inventory)
        {
            // An entry for item 20001 with count 5 is stored as "20001":5.
            items.Add(item.Key.ToString(), item.Value);
        }
        PlayerPrefs.SetString("Inventory", JsonMapper.ToJson(items));
        PlayerPrefs.SetString("CoreInventory", JsonMapper.ToJson(new List<int>(inven.coreInventory)));
    }

    void LoadInventory()
    {
        if (!PlayerPrefs.HasKey("Inventory"))
            return;

        PlayerInventory inven = PlayerMovement.Instance.pInventory;
        inven.inventory.Clear();
        foreach (KeyValuePair<string, int> item in JsonMapper.ToObject<Dictionary<string, int>>(PlayerPrefs.GetString("Inventory")))
        {
            // The key is parsed back to an int.
            inven.inventory.Add(int.Parse(item.Key), item.Value);
        }
        // CoreInventory is read without its own key check, relying on SaveInventory writing it
        // together with Inventory.
        inven.coreInventory = new HashSet<int>(JsonMapper.ToObject<List<int>>(PlayerPrefs.GetString("CoreInventory")));
    }
    #endregion

    #region Slots
    /// <summary>
    /// The core slots of the inventory and the skill index of each joystick slot.
    /// </summary>
    public void SaveSlots()
    {
        int[] skillSlots = new int[joyStickSlots.Length];
        for (int i = 0; i < skillSlots.Length; i++)
        {
            // The skill index of each slot, which points into playerActiveSkill; -1 marks an empty
            // slot.
            skillSlots[i] = joyStickSlots[i].index;
        }
        PlayerPrefs.SetString("CoreSlots", JsonMapper.ToJson(PlayerMovement.Instance.pInventory.myCoreSlots));
        PlayerPrefs.SetString("SkillSlots", JsonMapper.ToJson(skillSlots));
    }

    void LoadSlots()
    {
        if (!PlayerPrefs.HasKey("CoreSlots"))
            return;

        PlayerMovement.Instance.pInventory.myCoreSlots = JsonMapper.ToObject<int[]>(PlayerPrefs.GetString("CoreSlots"));
        int[] skillSlots = JsonMapper.ToObject<int[]>(PlayerPrefs.GetString("SkillSlots"));
        // The saved array needs at least as many entries as joyStickSlots, which holds when the
        // slot count has not changed since the save.
        for (int i = 0; i < joyStickSlots.Length; i++)
        {
            joyStickSlots[i].index = skillSlots[i];
        }
    }
    #endregion

    #region Quest & Triggers
    public void SaveQuest()
    {
        PlayerPrefs.SetString("CurrentQuests", JsonMapper.ToJson(QuestMgr.Instance.currentQuests));
        PlayerPrefs.SetString("CompletableQuests", JsonMapper.ToJson(QuestMgr.Instance.completableQuests));
        PlayerPrefs.SetString("CompletedQuests", JsonMapper.ToJson(QuestMgr.Instance.completedQuests));
    }

    void LoadQuest()
    {
        // CompletedQuests stands for all three lists, since SaveQuest writes them together.
        if (!PlayerPrefs.HasKey("CompletedQuests"))
            return;

        LoadQuestList("CurrentQuests", QuestMgr.Instance.currentQuests);
        LoadQuestList("CompletableQuests", QuestMgr.Instance.completableQuests);
        LoadQuestList("CompletedQuests", QuestMgr.Instance.completedQuests);
    }

    /// <summary>
    /// Each saved quest leaves the unaccepted list, so it sits in one list only.
    /// </summary>
    void LoadQuestList(string key, List<string> list)
    {
        list.Clear();
        foreach (string quest in JsonMapper.ToObject<List<string>>(PlayerPrefs.GetString(key)))
        {
            // A key missing from the unaccepted list is skipped by Remove without error.
            QuestMgr.Instance.unAcceptedQuests.Remove(quest);
            list.Add(quest);
        }
    }

    public void SaveTriggers()
    {
        // The set is copied into a list for JSON, and turned back into a set on load.
        PlayerPrefs.SetString("Triggers", JsonMapper.ToJson(new List<string>(QuestMgr.Instance.triggers)));
    }

    void LoadTriggers()
    {
        if (!PlayerPrefs.HasKey("Triggers"))
            return;

        // The loaded set replaces the existing triggers wholesale.
        QuestMgr.Instance.triggers = new HashSet<string>(JsonMapper.ToObject<List<string>>(PlayerPrefs.GetString("Triggers")));
    }
    #endregion
}
