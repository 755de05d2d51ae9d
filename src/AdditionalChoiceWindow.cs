using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The NPC's quest list: one button a quest it can give or take back, leading on to the quest
/// window.
/// </summary>
public class AdditionalChoiceWindow : InteractionableWindow
{
    [Space]
    [Header("Quest List")]
    public GameObject prefabQuestButton;
    public Transform questListView;

    private List<string> acceptableQuests = new List<string>();
    private List<string> completableQuests = new List<string>();
    // 버튼은 필요한 만큼만 만들고 재사용
    private List<GameObject> questButtons = new List<GameObject>();

    public void SetQuestAndButtons(List<string> acceptable, List<string> completable)
    {
        acceptableQuests = new List<string>(acceptable);
        completableQuests = new List<string>(completable);
        SetButtons();
    }

    public void RemoveAcceptedQuest(string key)
    {
        acceptableQuests.Remove(key);
    }

    public void RemoveCompletedQuest(string key)
    {
        completableQuests.Remove(key);
    }

    /// <summary>
    /// Completable quests come first, then the acceptable ones; unused buttons are hidden.
    /// </summary>
    public void SetButtons()
    {
        List<string> keys = new List<string>(completableQuests);
        keys.AddRange(acceptableQuests);

        for (int i = 0; i < keys.Count; i++)
        {
            if (i >= questButtons.Count)
            {
                questButtons.Add(Instantiate(prefabQuestButton, questListView));
            }
            GameObject button = questButtons[i];
            string key = keys[i];

            string title = TextJsonData.Instance.GetQuest(key).title;
            if (i < completableQuests.Count)
            {
                title += " (완료가능)";
            }
            button.GetComponentInChildren<Text>(true).text = title;

            Button btn = button.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => OnClickQuest(key));
            button.SetActive(true);
        }

        for (int i = keys.Count; i < questButtons.Count; i++)
        {
            questButtons[i].SetActive(false);
        }
    }

    /// <summary>
    /// How many quests are left in the list.
    /// </summary>
    public int GetQuests()
    {
        return acceptableQuests.Count + completableQuests.Count;
    }

    public void OnClickQuest(string key)
    {
        if (closeCor != null)
        {
            return;
        }
        NextQuest(key);
    }
}
