/*
 * Shows one quest's title, body and reward text and offers accept, refuse or complete.
 * SetQuestInfo must run first, because every button reads the stored quest. Each action passes the
 * quest's matching next step to SwitchWindow. Accept and complete also remove the quest from the
 * additional-choices window and hide the choice window's quest button once none remain.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestWindow : InteractionableWindow
{
    public Text title;
    public Text body;
    public Text reward;
    public GameObject[] atStartQuestObjects;
    public GameObject atEndQuestObjects;

    private QuestInfo quest;

    private void SetTitle(string title)
    {
        this.title.text = title;
    }

    private void SetBody(string body)
    {
        this.body.text = body;
    }

    private void SetReward(QuestInfo info)
    {
        StringBuilder stb = new StringBuilder();
        // Each reward part is added only when nonzero. For example, exp 50 with item 0 and count 0
        // gives the header plus "50exp". A count with no item still appends the count.
        stb.Append("보상: \n");
        if (info.exp != 0)
        {
            stb.Append(info.exp);
            stb.Append("exp\n");
        }
        if (info.item != 0)
        {
            stb.Append(TextJsonData.Instance.GetItemInfo(info.item).name);
        }
        if (info.itemCount != 0)
        {
            stb.Append(" ");
            stb.Append(info.itemCount);
            stb.Append("개");
        }
        reward.text = stb.ToString();
    }

    public void SetQuestInfo(QuestInfo info)
    {
        quest = info;
        SetTitle(info.title);
        SetBody(info.body);
        SetReward(info);
        // A completable quest shows the end object and hides all start objects; otherwise the
        // reverse.
        IsEndQuest(QuestMgr.Instance.completableQuests.Contains(info.key));
        // This runs after IsEndQuest, so for accept-only quests the first start object stays
        // hidden.
        if (info.onlyAccept == true)
        {
            atStartQuestObjects[0].SetActive(false);
        }
    }

    private void IsEndQuest(bool value)
    {
        atEndQuestObjects.SetActive(value);
        for (int i = 0; i < atStartQuestObjects.Length; i++)
        {
            atStartQuestObjects[i].SetActive(!value);
        }
    }

    public void AcceptButton()
    {
        // While a close is running, the click returns before AcceptQuest, so the quest is not
        // accepted twice.
        if (closeCor != null)
        {
            return;
        }
        QuestMgr.Instance.AcceptQuest(quest.key);
        SwitchWindow(quest.accept, quest.acceptName);
        AdditionalChoiceWindow additionalWindow = WindowMgr.Instance.GetWindow((int)WindowName.AdditionalWindow) as AdditionalChoiceWindow;
        additionalWindow.RemoveAcceptedQuest(quest.key);
        additionalWindow.SetButtons();

        CheckRemainingQuestAndButtonSet(additionalWindow.GetQuests());
    }

    public void RefuseButton()
    {
        if (closeCor != null)
        {
            return;
        }
        SwitchWindow(quest.refuse, quest.refuseName);
    }

    public void OnComplete()
    {
        if(closeCor != null)
        {
            return;
        }
        // The trigger is added before EndQuest and before the window switch.
        QuestMgr.Instance.AddTrigger(quest.addTrigger);
        QuestMgr.Instance.EndQuest(quest.key);
        SwitchWindow(quest.complete, quest.completeName);
        AdditionalChoiceWindow additionalWindow = WindowMgr.Instance.GetWindow((int)WindowName.AdditionalWindow) as AdditionalChoiceWindow;
        additionalWindow.RemoveCompletedQuest(quest.key);
        additionalWindow.SetButtons();

        CheckRemainingQuestAndButtonSet(additionalWindow.GetQuests());
    }

    private void CheckRemainingQuestAndButtonSet(int remainingQuests)
    {
        // Zero or fewer remaining quests hides the quest button on the choice window, which is
        // fetched through GetWindow.
        if(remainingQuests <= 0)
        {
            ChoicesWindow choicesWindow = WindowMgr.Instance.GetWindow((int)WindowName.ChoiceWindow) as ChoicesWindow;
            choicesWindow.questButton.SetActive(false);
        }
    }

    
}
