/*
 * Presents a titled list of choices, reusing a fixed pool of buttons whose child labels are cached
 * once in Awake. SetChoiceInfo stores the choice array, writes the labels and shows exactly as
 * many buttons as there are choices, or closes the window when given null. Choice then adds the
 * picked entry's trigger, lowers the animator's "On" flag and passes the entry's next, what and
 * arg1 fields to SwitchWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoicesWindow : InteractionableWindow
{
    [Space]
    [Header("ChoicesBox")]
    public Text title;
    public GameObject questButton;
    public Button[] choiceButtons;
    public Text[] choiceTitles;

    public Animator animator;
    public ChoiceInfo[] choices;

    private void Awake()
    {
        // Label i belongs to button i, so SetChoicesTitle and DisplayButton expect choices to
        // never outnumber choiceButtons; four choices with three buttons would index past both
        // arrays.
        choiceTitles = new Text[choiceButtons.Length];
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceTitles[i] = choiceButtons[i].transform.GetComponentInChildren<Text>();
        }
    }

    public override void Open()
    {
        base.Open();
        if (animator.GetBool("On") == false)
        {
            animator.SetBool("On", true);
        }
    }

    private void SetTitle(string text)
    {
        title.text = text;
    }

    private void SetChoicesTitle()
    {
        for (int i = 0; i < choices.Length; i++)
        {
            choiceTitles[i].text = choices[i].name;
        }
    }

    private void DisplayButton()
    {
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceButtons[i].gameObject.SetActive(false);
        }

        // All buttons are hidden first, so buttons left over from a longer earlier list do not
        // stay visible.
        for (int i = 0; i < choices.Length; i++)
        {
            choiceButtons[i].gameObject.SetActive(true);
        }
    }

    public void SetChoiceInfo(ChoiceInfo[] infos, string title = "무엇을 할까?")
    {
        SetTitle(title);
        choices = infos;
        if (choices != null)
        {
            SetChoicesTitle();
            DisplayButton();
        }
        else
        {
            Close(true);
            Debug.Log("Error, 선택지정보가 없음");
        }
    }

    public void Choice(int index)
    {
        // While a close is running (closeCor set), clicks return here, so a second click cannot
        // add the trigger again or switch windows twice.
        if (closeCor != null)
        {
            return;
        }
        ChoiceInfo info = choices[index];
        
        QuestMgr.Instance.AddTrigger(choices[index].addTrigger);
        animator.SetBool("On", false);
        SwitchWindow(info.next, info.what, info.arg1);
    }

    public void OnClickQuestButton()
    {   
        animator.SetBool("On", false);

        WindowMgr.Instance.Open((int)WindowName.AdditionalWindow);
    }
}
