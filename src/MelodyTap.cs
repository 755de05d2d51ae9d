/*
 * Skill panel that shows every active skill from GlobalSkillManager and marks the ones the player
 * has learned. On enable, InitBtns first sets every button as not learned, then marks each learned
 * skill by its activeSkillIndexID. A click shows the skill's name and description and flips
 * between its normal and composing icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MelodyTap : MonoBehaviour
{
    [Header("Active Skill")]
    public Image[] activeSkillBtnImages;
    public Image[] activeSkillComposeBtnImages;
    public Button[] activeSkillBtns;

    public GameObject[] activeSkillBtnLearndImages;
    public GameObject[] activeSkillBtnNotLearndImages;
    public GameObject[] activeSkillBtnLearnableImages;


    [Space]
    public Text skillName;
    public Text SkillDescription;
    public Text skillPoint;

    private void OnEnable()
    {
        InitBtns();
        skillPoint.text = PlayerMovement.Instance.pSkill.skillPoints.ToString();
    }

    private void InitBtns()
    {
        ActiveSkill[] activeData = GlobalSkillManager.Instance.activeSkillData;
        List<ActiveSkillData> playerSkill = PlayerMovement.Instance.pSkill.playerActiveSkill;
        
        // The button and image arrays are indexed by skill ID, so each must be at least as long as
        // activeSkillData.
        for (int i= 0; i < activeData.Length; i++)
        {
            // Clears listeners; SetButton below gives every skill one handler, so an unlearned
            // skill can still be clicked to read it.
            activeSkillBtns[i].onClick.RemoveAllListeners();
            
            activeSkillBtnImages[i].sprite = activeData[i].skillIcon;
            activeSkillComposeBtnImages[i].sprite = activeData[i].composingSkillIcon;

            SetButton(i, false);
        }

        for (int i = 0; i < playerSkill.Count; i++)
        {
            SetButton(playerSkill[i].activeSkillIndexID, true);
        }
    }

    private void SetButton(int index, bool value)
    {   
        // A learned skill whose ID falls outside the global data is skipped rather than indexing
        // past the arrays.
        if( index >= GlobalSkillManager.Instance.activeSkillData.Length)
        {
            return;
        }
        activeSkillBtns[index].onClick.RemoveAllListeners();
        activeSkillBtns[index].onClick.AddListener(() => { OnClickSkillButton(index); });

        activeSkillBtnNotLearndImages[index].SetActive(!value);
        activeSkillBtnLearndImages[index].SetActive(value);
    }

    public void OnClickSkillButton(int index)
    {
        skillName.text = GlobalSkillManager.Instance.activeSkillData[index].skillName;
        
        SkillDescription.text = GlobalSkillManager.Instance.activeSkillData[index].skillDescription;

        // Both images flip on each click, so clicks alternate between the icons only when exactly
        // one of them starts enabled.
        activeSkillBtnImages[index].enabled = !activeSkillBtnImages[index].enabled;
        activeSkillComposeBtnImages[index].enabled = !activeSkillComposeBtnImages[index].enabled;

        // This compares a skill ID with the learned-skill count. With 3 learned skills, IDs 0–2
        // reach the learnable marker and ID 3 or above returns first.
        if(index >= PlayerMovement.Instance.pSkill.playerActiveSkill.Count)
        {
            return;
        }
        activeSkillBtnLearnableImages[index].SetActive(activeSkillComposeBtnImages[index].enabled);
    }
}
