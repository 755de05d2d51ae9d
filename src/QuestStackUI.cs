/*
 * Shows how many quests are in QuestMgr.completableQuests and hides itself when there are none.
 * Start registers it as QuestMgr's stackUI, which the InteractionEnd chain and InitQuest refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestStackUI : MonoBehaviour
{
    public Text completableQuestCount;

    // Start is called before the first frame update
    void Start()
    {
        QuestMgr.Instance.stackUI = this;
    }

    public void SetQuestStack()
    {
        if(QuestMgr.Instance.completableQuests.Count <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            completableQuestCount.text = QuestMgr.Instance.completableQuests.Count.ToString();
            gameObject.SetActive(true);

        }
    }
}
