/*
 * Offers the player the next active skill in order and lets them learn it with a skill point. The
 * next skill is the highest owned skill id plus one; Init shows that skill on the left button, or
 * a placeholder once every skill in GlobalSkillManager is owned. Learning a skill spends a point,
 * records and saves it, closes this window and opens the information window on its active-skill
 * tab. Start also opens the information window once, runs its Awake and Start across a frame and
 * closes it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillSelectWindow : BasicWindow
{
    public Sprite questionIcon;

    public Image leftButtonIcon;
    public Image leftButtonComposeIcon;
    public Text leftButtonText;
    public Text leftButtonDescription;
    public Button leftButton;

    void OnEnable()
    {
        // Refreshing on every enable makes the button follow skills learned since the last
        // opening.
        Init();
    }

    public IEnumerator Start()
    {
        // Opening the window and calling Awake and Start directly initializes it before it is
        // first shown.
        InformationWindow win = WindowMgr.Instance.Open((int)WindowName.InformationWindow, true) as InformationWindow;
        win.Awake();
        yield return new WaitForEndOfFrame();
        win.Start();
        win.Close(false);
    }

    public void Init()
    {
        int nextSkillIndex = CheckPlayersActiveSkills();

        ActiveSkill[] activeSkillData = GlobalSkillManager.Instance.activeSkillData;
        
        // Past the end of the skill data there is nothing to learn, so the button gets placeholder
        // text and no click action.
        if (nextSkillIndex >= GlobalSkillManager.Instance.activeSkillData.Length)
        {
            leftButtonIcon.sprite = questionIcon;
            leftButtonComposeIcon.sprite = questionIcon;
            leftButtonText.text = "미구현";
            leftButtonDescription.text = "업데이트를 기대하세요!";
            leftButton.onClick.RemoveAllListeners();

            return;
        }
        
        leftButtonIcon.sprite = activeSkillData[nextSkillIndex].skillIcon;
        leftButtonComposeIcon.sprite = activeSkillData[nextSkillIndex].composingSkillIcon;
        leftButtonText.text = activeSkillData[nextSkillIndex].skillName;
        leftButtonDescription.text = activeSkillData[nextSkillIndex].skillDescription;
        leftButton.onClick.RemoveAllListeners();
        // The lambda captures this call's nextSkillIndex, so the button learns the skill shown at
        // the time Init ran.
        leftButton.onClick.AddListener(() => LearnNewSkill(nextSkillIndex));
        
    }

    private int CheckPlayersActiveSkills()
    {
        // Returns one past the largest owned id, or 0 with no skills; ids 0 and 2 give 3, so gaps
        // are never refilled.
        int largestIndex = 0; // 대충 playerActiveSkill idex 중 임계값
        for (int i = 0; i < PlayerMovement.Instance.pSkill.playerActiveSkill.Count; i++)
        {
            if (largestIndex <= PlayerMovement.Instance.pSkill.playerActiveSkill[i].activeSkillIndexID)
            {
                largestIndex = PlayerMovement.Instance.pSkill.playerActiveSkill[i].activeSkillIndexID + 1;
            }
        }
        return largestIndex;
    }

    private void LearnNewSkill(int index)
    {
        leftButton.onClick.RemoveAllListeners(); // 버튼 중복 방지

        // One point is spent per learned skill.
        PlayerMovement.Instance.pSkill.skillPoints--;
        ActiveSkillData activeSkillData = new ActiveSkillData();
        activeSkillData.activeSkillIndexID = index;
        PlayerMovement.Instance.pSkill.playerActiveSkill.Add(activeSkillData);
        // The new skill is saved immediately, before the window closes.
        SaveMgr.Instance.SaveSkills();
        
        Close(true);
        
        InformationWindow infoWindow = WindowMgr.Instance.Open((int)WindowName.InformationWindow, true) as InformationWindow;
        infoWindow.OnClickTap(2); // 소지한 액티브 스킬 창

        // Runs after learning so the global skill-point state reflects the spent point.
        GlobalManager.Instance.CheckSkillPoint();
    }

    public void BackBtn()
    {
        GlobalAudioManager.Instance.PlaySE(GlobalManager.Instance.backClickSound, true);
        Close(true);
    }
}
