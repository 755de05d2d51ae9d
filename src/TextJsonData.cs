/*
 * Parses six JSON TextAssets with LitJson once in Awake and converts each into a typed table.
 * Dialogue, choices and quests go into dictionaries keyed by string, stages and NPC settings into
 * jagged arrays indexed by position, and items and cores into dictionaries keyed by id. Afterwards
 * the tables are only read, through getters that log and return null, or a default quest, when a
 * key or index is missing. Because Unity runs Awake before any Start in the loaded scene, the
 * tables are filled before QuestMgr's Start seeds its quest list from them.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class TextJsonData : MonoBehaviour
{
    /// <summary>
    /// Each asset holds the raw JSON for one table; all six must be assigned, since Awake reads
    /// their text unconditionally.
    /// </summary>
    public TextAsset textDialougeData;
    public TextAsset textChoiceData;
    public TextAsset textQuestData;
    public TextAsset textStageData;
    public TextAsset textNpcsData;
    [Space]
    public TextAsset textItemsData;

    private JsonData jsonDialougeData, jsonChoiceData, jsonQuestData, jsonStageData, jsonNpcData, jsonItemData;
    /// <summary>
    /// Lookup tables filled in Awake. questKeyData keeps quest keys in file order, which QuestMgr
    /// uses to seed unAcceptedQuests.
    /// </summary>
    private Dictionary<string, TalkingInfo[]> dialougeData;
    private Dictionary<string, ChoiceInfo[]> choiceData;
    private Dictionary<string, QuestInfo> questData;
    private string[] questKeyData;
    private StageInfo[][] stageData;
    private NPCMgr.NpcSetting[][] npcData;
    private Dictionary<int, Item> itemData;
    private Dictionary<int, Item_Core> coreData;

    static TextJsonData instance;
    public static TextJsonData Instance { get { return instance; } }

    void Awake()
    {
        // As in QuestMgr, a second instance destroys the older component, takes over Instance,
        // then builds its own tables.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;

        jsonDialougeData = JsonMapper.ToObject(textDialougeData.text);
        jsonChoiceData = JsonMapper.ToObject(textChoiceData.text);
        jsonQuestData = JsonMapper.ToObject(textQuestData.text);
        jsonStageData = JsonMapper.ToObject(textStageData.text);
        jsonNpcData = JsonMapper.ToObject(textNpcsData.text);
        jsonItemData = JsonMapper.ToObject(textItemsData.text);

        // Each conversion reads only its own JsonData, so the order among these calls does not
        // change the result.
        JsonDialougeToDict();
        JsonChoiceToDict();
        JsonQuestToDict();
        JsonStageToArr();
        JsonNpcToArr();
        JsonItemToDict();
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void JsonDialougeToDict()
    {
        Dictionary<string, TalkingInfo[]> temp = new Dictionary<string, TalkingInfo[]>();
        var length = jsonDialougeData.Count;
        // Keys and integer indexing are paired by position, so the i-th key receives the i-th
        // value; this relies on both enumerating the object's members in the same order.
        var keys = new List<string>(jsonDialougeData.Keys);

        for (int i = 0; i < length; i++)
        {
            // Each dialogue key maps to an array of lines. The (int) casts on JsonData need the
            // value to hold an int, and side becomes a TalkingSide by its number.
            var indexLength = jsonDialougeData[i].Count;
            TalkingInfo[] temps = new TalkingInfo[indexLength];

            for (int k = 0; k < indexLength; k++)
            {
                temps[k].name = jsonDialougeData[i][k]["name"].ToString();
                temps[k].name2 = jsonDialougeData[i][k]["name2"].ToString();
                temps[k].side = (TalkingSide)(int)jsonDialougeData[i][k]["side"];
                temps[k].talk = jsonDialougeData[i][k]["talk"].ToString();
                temps[k].time = (int)jsonDialougeData[i][k]["time"];
                temps[k].addTrigger = jsonDialougeData[i][k]["addTrigger"].ToString();
            }
            temp.Add(keys[i], temps);
        }
        dialougeData = temp;
    }

    void JsonChoiceToDict()
    {
        Dictionary<string, ChoiceInfo[]> temp = new Dictionary<string, ChoiceInfo[]>();
        var length = jsonChoiceData.Count;
        // Same key-by-position pairing as the dialogue table, with every choice field read as a
        // string.
        var keys = new List<string>(jsonChoiceData.Keys);

        for (int i = 0; i < length; i++)
        {
            var indexLength = jsonChoiceData[i].Count;
            ChoiceInfo[] temps = new ChoiceInfo[indexLength];

            for (int k = 0; k < indexLength; k++)
            {
                temps[k].name = jsonChoiceData[i][k]["name"].ToString();
                temps[k].next = jsonChoiceData[i][k]["next"].ToString();
                temps[k].what = jsonChoiceData[i][k]["what"].ToString();
                temps[k].arg1 = jsonChoiceData[i][k]["arg1"].ToString();
                temps[k].addTrigger = jsonChoiceData[i][k]["addTrigger"].ToString();
            }
            temp.Add(keys[i], temps);
        }
        choiceData = temp;
    }

    void JsonQuestToDict()
    {
        Dictionary<string, QuestInfo> temp = new Dictionary<string, QuestInfo>();
        var length = jsonQuestData.Count;
        // keyList receives the keys in loop order, giving GetQuestKeyData the file order.
        string[] keyList = new string[length];
        var keys = new List<string>(jsonQuestData.Keys);

        for (int i = 0; i < length; i++)
        {
            QuestInfo quest = new QuestInfo();
            quest.key = keys[i];
            keyList[i] = keys[i];
            // Only the first element of each quest's array is read. triggers and arg1 are JSON
            // arrays copied element by element into string arrays, so an empty array gives a quest
            // whose CheckTriggers test always passes.
            var indexLength = jsonQuestData[i][0]["triggers"].Count;
            string[] trig = new string[indexLength];
            for(int j = 0; j < trig.Length; j++)
            {
                trig[j] = jsonQuestData[i][0]["triggers"][j].ToString();
            }
            quest.triggers = trig;

            quest.dialogue = jsonQuestData[i][0]["dialogue"].ToString();
            quest.main = (int)jsonQuestData[i][0]["main"];
            quest.type = (QuestType)(int)jsonQuestData[i][0]["type"];
            var arg1Length = jsonQuestData[i][0]["arg1"].Count;
            string[] arg1s = new string[arg1Length];
            for(int k = 0; k < arg1s.Length; k++)
            {
                arg1s[k] = jsonQuestData[i][0]["arg1"][k].ToString();
            }
            quest.arg1 = arg1s;
            quest.arg2 = (int)jsonQuestData[i][0]["arg2"];
            quest.npc = (int)jsonQuestData[i][0]["npc"];
            quest.title = jsonQuestData[i][0]["title"].ToString();
            quest.body = jsonQuestData[i][0]["body"].ToString();
            quest.exp = (int)jsonQuestData[i][0]["exp"];
            quest.item = (int)jsonQuestData[i][0]["item"];
            quest.itemCount = (int)jsonQuestData[i][0]["itemCount"];
            quest.accept = jsonQuestData[i][0]["accept"].ToString();
            quest.acceptName = jsonQuestData[i][0]["acceptName"].ToString();
            quest.refuse = jsonQuestData[i][0]["refuse"].ToString();
            quest.refuseName = jsonQuestData[i][0]["refuseName"].ToString();
            quest.complete = jsonQuestData[i][0]["complete"].ToString();
            quest.completeName = jsonQuestData[i][0]["completeName"].ToString();
            quest.addTrigger = jsonQuestData[i][0]["addTrigger"].ToString();
            quest.startPoint = jsonQuestData[i][0]["startPoint"].ToString();
            quest.calling = jsonQuestData[i][0]["calling"].ToString();
            
            // onlyAccept and autoAccept are stored as integers: 1 gives true and any other integer
            // false.
            if ((int)jsonQuestData[i][0]["onlyAccept"] == 1)
            {
                quest.onlyAccept = true;
            }
            else
            {
                quest.onlyAccept = false;
            }
            if ((int)jsonQuestData[i][0]["autoAccept"] == 1)
            {
                quest.autoAccept = true;
            }
            else
            {
                quest.autoAccept = false;
            }

            temp.Add(keys[i], quest);
        }

        questData = temp;
        questKeyData = keyList;
    }

    void JsonStageToArr()
    {
        // The outer index is the stage group's position in the JSON and the inner index the stage
        // within it, matching GetStage(num).
        StageInfo[][] temp = new StageInfo[jsonStageData.Count][];
        var length = jsonStageData.Count;

        for (int i = 0; i < length; i++)
        {
            var indexLength = jsonStageData[i].Count;
            StageInfo[] temps = new StageInfo[indexLength];

            for (int j = 0; j < indexLength; j++)
            {
                temps[j].id = (int)jsonStageData[i][j]["id"];
                temps[j].name = jsonStageData[i][j]["name"].ToString();
                temps[j].info = jsonStageData[i][j]["info"].ToString();
                temps[j].scene = jsonStageData[i][j]["scene"].ToString();
            }
            temp[i] = temps;
        }
        stageData = temp;
    }

    void JsonNpcToArr()
    {
        // Each outer element is one NPC setting group, in the order CheckTriggerAndSetAllNpcs
        // walks them.
        NPCMgr.NpcSetting[][] temp = new NPCMgr.NpcSetting[jsonNpcData.Count][];
        var length = jsonNpcData.Count;

        for (int i = 0; i < length; i++)
        {
            var indexLength = jsonNpcData[i].Count;
            NPCMgr.NpcSetting[] temps = new NPCMgr.NpcSetting[indexLength];

            for (int j = 0; j < indexLength; j++)
            {
                temps[j].trigger = jsonNpcData[i][j]["trigger"].ToString();
                temps[j].id = (int)jsonNpcData[i][j]["id"];

                // Only the exact strings "#Talking" and "#Choice" map to an interaction; anything
                // else becomes none and is logged.
                switch(jsonNpcData[i][j]["interaction"].ToString())
                {
                    case ("#Talking"):
                        temps[j].interaction = NPCInteraction.Talking;
                        break;
                    case ("#Choice"):
                        temps[j].interaction = NPCInteraction.Choices;
                        break;
                    default:
                        temps[j].interaction = NPCInteraction.none;
                        Debug.Log("NPC interaction None?");
                        break;
                }
                temps[j].name = jsonNpcData[i][j]["name"].ToString();

                var randomTalkLength = jsonNpcData[i][j]["randomTalk"].Count;
                string[] randomTalks = new string[randomTalkLength];
                for(int k = 0; k < randomTalks.Length; k++)
                {
                    randomTalks[k] = jsonNpcData[i][j]["randomTalk"][k].ToString();
                }
                temps[j].randomTalk = randomTalks;

                // Matching is case-sensitive: "left" and "right" pick a side, and any other value,
                // such as "Left", gives CamSide.Normal.
                switch(jsonNpcData[i][j]["camSide"].ToString())
                {
                    case ("left"):
                        temps[j].camSide = CamSide.Left;
                        break;
                    case ("right"):
                        temps[j].camSide = CamSide.Right;
                        break;
                    default:
                        temps[j].camSide = CamSide.Normal;
                        break;
                }
            }
            temp[i] = temps;
        }
        npcData = temp;
    }

    void JsonItemToDict()
    {
        Dictionary<int, Item> tempItem = new Dictionary<int, Item>();
        Dictionary<int, Item_Core> tempCore = new Dictionary<int, Item_Core>();

        // Items and cores come from the "Item" and "Item_Core" arrays of one asset; Dictionary.Add
        // throws if an id repeats within either array.
        for (int i = 0; i < jsonItemData["Item"].Count; i++)
        {
            Item tempInfo = new Item();
            tempInfo.id = (int)jsonItemData["Item"][i]["id"];
            tempInfo.name = jsonItemData["Item"][i]["name"].ToString();
            tempInfo.description = jsonItemData["Item"][i]["description"].ToString();
            // Sprites load from Resources under Images/ for items and Images/Cores/ for cores.
            // Resources.Load returns null when no sprite is at that path, which leaves image null.
            tempInfo.image = Resources.Load<Sprite>("Images/" + jsonItemData["Item"][i]["image"].ToString());
            tempItem.Add(tempInfo.id, tempInfo);
        }

        itemData = tempItem;

        for (int i = 0; i < jsonItemData["Item_Core"].Count; i++)
        {
            Item_Core tempInfo = new Item_Core();
            tempInfo.id = (int)jsonItemData["Item_Core"][i]["id"];
            tempInfo.name = jsonItemData["Item_Core"][i]["name"].ToString();
            tempInfo.description = jsonItemData["Item_Core"][i]["description"].ToString();
            tempInfo.image = Resources.Load<Sprite>("Images/Cores/" + jsonItemData["Item_Core"][i]["image"].ToString());
            tempInfo.requireScraps = (int)jsonItemData["Item_Core"][i]["requireScraps"];
            tempInfo.attack = (int)jsonItemData["Item_Core"][i]["attack"];
            tempInfo.health = (int)jsonItemData["Item_Core"][i]["health"];
            tempInfo.armor = (int)jsonItemData["Item_Core"][i]["armor"];
            tempInfo.attackSpeed = (int)jsonItemData["Item_Core"][i]["attackSpeed"];
            tempInfo.moveSpeed = (int)jsonItemData["Item_Core"][i]["moveSpeed"];
            // makable follows the same rule as the quest flags: only 1 gives true.
            if ((int)jsonItemData["Item_Core"][i]["makable"] == 1)
            {
                tempInfo.makable = true;
            }
            else
            {
                tempInfo.makable = false;
            }
            tempCore.Add(tempInfo.id, tempInfo);
        }

        coreData = tempCore;
    }

    public TalkingInfo[] GetDialouge(string key)
    {
        TalkingInfo[] temp;
        // A missing key is logged and null returned, so callers receive null rather than an
        // exception.
        if (dialougeData.TryGetValue(key, out temp))
        {
            return temp;
        }
        else
        {
            Debug.Log("Wrong Key" + key);
            return null;
        }
    }
    
    public ChoiceInfo[] GetChoice(string key)
    {
        ChoiceInfo[] temp;
        if (choiceData.TryGetValue(key, out temp))
        {
            return temp;
        }
        else
        {
            Debug.Log("Wrong Key" + key);
            return null;
        }
    }

    public QuestInfo GetQuest(string key)
    {
        QuestInfo temp;

        // On a miss, temp holds the default value TryGetValue assigns for QuestInfo, and that is
        // what is returned after logging.
        if (questData.TryGetValue(key, out temp))
        {
            return temp;
        }
        else
        {
            Debug.Log("Wrong Key" + key);
            return temp;
        }

    }

    public string[] GetQuestKeyData()
    {
        // Returns the internal array itself, so any change a caller makes to it shows in later
        // calls.
        return questKeyData;
    }

    public StageInfo[] GetStage(int num)
    {
        // Rejects negative and out-of-range indexes, and a table not yet built, with a log and
        // null.
        if(stageData != null && num < stageData.Length && num >= 0)
        {
            return stageData[num];
        }
        else
        {
            Debug.Log("Wrong Index" + num);
            return null;
        }
    }

    public int GetStageCount()
    {
        return stageData.Length;
    }

    public NPCMgr.NpcSetting[] GetNpcSets(int num)
    {
        // Same bounds rule as GetStage; index i matches the i-th group counted by GetNpcSetCount.
        if (npcData != null && num < npcData.Length && num >= 0)
        {
            return npcData[num];
        }
        else
        {
            Debug.Log("Wrong Index" + num);
            return null;
        }
    }

    public int GetNpcSetCount()
    {
        return npcData.Length;
    }

    public Item GetItemInfo(int num)
    {
        Item temp;
        // Ordinary items are tried first. Only an id above 21000 that isn't an item falls back to
        // the core table, so an unknown id of exactly 21000 gets null and a Wrong Item Id log.
        if(itemData.TryGetValue(num, out temp))
        {
            return temp;
        }
        else if (num > 21000)
        {
            return GetCoreInfo(num);
        }
        else
        {
            Debug.Log("Wrong Item Id" + num);
            return null;
        }
    }

    public Item_Core GetCoreInfo(int num)
    {
        Item_Core temp;
        
        if (coreData.TryGetValue(num, out temp))
        {
            return temp;
        }
        else
        {
            Debug.Log("Wrong Core ID" + num);
            return null;
        }
    }

    public int GetCoreCount()
    {
        return coreData.Count;
    }

    public Dictionary<int, Item_Core>.KeyCollection GetCoreKeys()
    {
        // The KeyCollection is a live view of coreData rather than a copy; since coreData is built
        // only in Awake, the keys stay fixed afterwards.
        return coreData.Keys;
    }

}
