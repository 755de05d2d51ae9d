/*
 * Lists the player's quests from QuestMgr as buttons and shows a selected quest's details in a
 * side panel. Start builds fixed pools of in-progress and completed buttons, and each button knows
 * only its index. SetQuestList hides all buttons and re-labels them from the current lists,
 * putting in-progress quests first and completable ones after them in the same pool. Clicking a
 * button maps its index back into those lists to fill the detail panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyQuestWindow : BasicWindow
{
    public GameObject currentQuestButton;
    public GameObject completedQuestButton;
    public Transform questListView;
    public GameObject questInfo;

    private GameObject[] currentQuestButtons;
    private Text[] currentQuestTexts;

    private GameObject[] completedQuestButtons;
    private Text[] completedQuestTexts;

    // 우측 Info
    public Text title;
    public Text body;
    public Text reward;

    /// <summary>
    /// In-progress and completable quests share this pool, so their combined count must not exceed
    /// it.
    /// </summary>
    public int maxCurrQuestButtons = 10;
    public int maxComplQuestButtons = 30;

    void Start()
    {
        InitMyQuestView();
        SetQuestList();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, when the pools don't exist yet; Start
        // fills the list that time.
        if (currentQuestButtons != null)
            SetQuestList();
    }

    private void InitMyQuestView()
    {
        currentQuestButtons = new GameObject[maxCurrQuestButtons];
        currentQuestTexts = new Text[maxCurrQuestButtons];

        completedQuestButtons = new GameObject[maxComplQuestButtons];
        completedQuestTexts = new Text[maxComplQuestButtons];

        for (int i = 0; i < maxCurrQuestButtons; i++)
        {
            GameObject listObject = Instantiate(currentQuestButton, questListView);
            int index = i;
            currentQuestButtons[i] = listObject;
            currentQuestTexts[i] = listObject.GetComponentInChildren<Text>();
            // The closure captures the copied index, so each button reports its own slot.
            listObject.GetComponent<Button>().onClick.AddListener(() => CurrentQuestButton(index));

            listObject.SetActive(false);
        }

        for (int i = 0; i < maxComplQuestButtons; i++)
        {
            GameObject listObject = Instantiate(completedQuestButton, questListView);
            int index = i;
            completedQuestButtons[i] = listObject;
            completedQuestTexts[i] = listObject.GetComponentInChildren<Text>();
            listObject.GetComponent<Button>().onClick.AddListener(() => CompletedQuestButton(index));

            listObject.SetActive(false);
        }
    }

    private void SetQuestList()
    {
        // The detail panel stays hidden until a quest is clicked.
        questInfo.SetActive(false);

        for (int i = 0; i < maxCurrQuestButtons; i++)
        {
            currentQuestButtons[i].SetActive(false);
        }
        for (int i = 0; i < maxComplQuestButtons; i++)
        {
            completedQuestButtons[i].SetActive(false);
        }
        // 리스트 가져오기 (완료 가능과 진행 중을 합침...)
        List<string> currList    = QuestMgr.Instance.currentQuests;
        List<string> completableList = QuestMgr.Instance.completableQuests;
        List<string> completeList = QuestMgr.Instance.completedQuests;

        for (int i = 0; i < currList.Count; i++)
        {

            currentQuestButtons[i].SetActive(true);
            currentQuestTexts[i].text = TextJsonData.Instance.GetQuest(currList[i]).title;

        }

        for (int i = 0; i < completableList.Count; i++)
        {

            // Completable entries continue after the in-progress ones; with 3 in progress, the
            // first completable quest uses button 3.
            currentQuestButtons[i + currList.Count].SetActive(true);
            currentQuestTexts[i + currList.Count].text = TextJsonData.Instance.GetQuest(completableList[i]).title + " (완료가능)";

        }

        for (int i = 0; i < completeList.Count; i++)
        {

            completedQuestButtons[i].SetActive(true);
            completedQuestTexts[i].text = TextJsonData.Instance.GetQuest(completeList[i]).title + " (완료)";

        }
    }

    private void CurrentQuestButton(int index)
    {
        // Reverses the layout from SetQuestList: with 3 in-progress quests, index 4 selects
        // completableQuests[1].
        if(index < QuestMgr.Instance.currentQuests.Count)
        {
            SetQuestInfo(TextJsonData.Instance.GetQuest(QuestMgr.Instance.currentQuests[index]));
        }
        else
        {
            SetQuestInfo(TextJsonData.Instance.GetQuest(QuestMgr.Instance.completableQuests[index - QuestMgr.Instance.currentQuests.Count]));
        }
    }

    private void CompletedQuestButton(int index)
    {
        SetQuestInfo(TextJsonData.Instance.GetQuest(QuestMgr.Instance.completedQuests[index]));
    }

    private void SetQuestInfo(QuestInfo quest)
    {
        title.text = quest.title;
        body.text = quest.body;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("보상: ");
        // Each reward part is added only when non-zero; exp 100, an item and count 3 give "보상:
        // 100exp", a line break, then the item name followed by " 3개".
        if (quest.exp != 0)
        {
            sb.Append(quest.exp);
            sb.Append("exp\n");
        }
        if (quest.item != 0)
        {
            sb.Append(TextJsonData.Instance.GetItemInfo(quest.item).name);
        }
        if (quest.itemCount != 0)
        {
            sb.Append(" ");
            sb.Append(quest.itemCount);
            sb.Append("개");
        }
        reward.text = sb.ToString();

        questInfo.SetActive(true);
    }

    public void BackButton()
    {
        // While closeCor is non-null, a second press does nothing.
        if (closeCor != null)
        {
            return;
        }
        Close(true);
    }
}
