/*
 * Backs one skill button in the HUD. After a short delay it fills in the icon and stack count for
 * the player's active skill at index, reading the composing option while
 * StageTimeManager.timeState is on and the normal option otherwise. Button down must pass the
 * cooldown and stack checks before it calls ActiveSkill, while press and release reach the charge
 * methods only for charge skills. SetCoolTime and SetStackCoolTime run MEC coroutines that drain a
 * fill image over the given time; the stack one adds a stack each time the image empties, until
 * the maximum is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;

public class PlayerSlotSystem : MonoBehaviour
{
    public SlotType slotType;

    /// <summary>
    /// Position in pSkill.playerActiveSkill. A value of -1 marks an empty slot, which the setup
    /// shows with nullIcon and every button handler ignores.
    /// </summary>
    public int index;

    public Image iconImage;
    public Image coolTimeImage;
    /// <summary>
    /// Seconds left on the cooldown, counted down by CoolTIme; DownButton refuses to cast while
    /// this is above 0.
    /// </summary>
    public float currentCoolTime;

    /// <summary>
    /// Seconds left until the next stack is added, counted down by StackCoolTIme.
    /// </summary>
    public float currentStackCoolTime;

    [Header("Stack System")]
    public GameObject stackObj;
    public Image stackCoolTimeImage;
    public Text stackText;

    /// <summary>
    /// Set to the maximum stack during setup; DownButton checks the count held in
    /// playerActiveSkill, not this field.
    /// </summary>
    public int currentStack;

    /// <summary>
    /// Holds this component so it can be passed by ref to PressUpSkill and ActiveSkill, since a ref
    /// argument needs a variable and this cannot be passed by ref.
    /// </summary>
    private PlayerSlotSystem slot;

    /// <summary>
    /// True while the stack refill coroutine runs, so further SetStackCoolTime calls do not start a
    /// second one.
    /// </summary>
    bool isCountStack;

    /// <summary>
    /// Kept so SetCoolTime can stop the running cooldown before it starts a new one.
    /// </summary>
    CoroutineHandle coolTimeRoutine;

    private void OnEnable()
    {

        slot = this;
        // SeuUp does its work after 0.05 s, so the icon and stack fields are not filled during the
        // first frames after enabling.
        Timing.RunCoroutine(SeuUp());
    }

    IEnumerator<float> SeuUp()
    {
        yield return Timing.WaitForSeconds(0.05f);

        // An empty slot returns before subscribing to the pause events, so its icon never changes
        // on pause.
        if(index == -1)
        {
            iconImage.sprite = GlobalSkillManager.Instance.nullIcon;
            stackObj.SetActive(false);
            yield break;
        }

        if(StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStart += PauseStartEvent;
            StageTimeManager.Instance.pauseStop += PauseStopEvent;
        }

        // While timeState is true the composing option's stack flag is used, otherwise the normal
        // option's flag (also without a time manager); the stack count is refilled to its maximum
        // either way.
        if(StageTimeManager.Instance != null && StageTimeManager.Instance.timeState) // 이 스톱일때임
        {
            if(GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].composingSkillOption.isStackSkill)
            {
                currentStack = PlayerMovement.Instance.pSkill.GetSkillMaxStack(index);
                PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack = PlayerMovement.Instance.pSkill.GetSkillMaxStack(index);

                stackText.text = PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack.ToString();

                stackObj.SetActive(true);
            }
            else
            {
                stackObj.SetActive(false);
            }
        }
        else
        {
            if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].normalSkillOption.isStackSkill)
            {
                currentStack = PlayerMovement.Instance.pSkill.GetSkillMaxStack(index);
                PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack = PlayerMovement.Instance.pSkill.GetSkillMaxStack(index);
                stackText.text = PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack.ToString();
                stackObj.SetActive(true);
            }
            else
            {
                stackObj.SetActive(false);
            }
        }

        // The icon comes from skillIcon whatever timeState is; later pause events switch it to the
        // normal or the composing icon.
        iconImage.sprite = GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].skillIcon;

        if (stackText != null)
        {
            stackText.text = PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack.ToString();
        }

    }

    private void PauseStopEvent()
    {
        iconImage.sprite = PlayerMovement.Instance.pSkill.GetComposingSkillIcon(index);
    }

    private void PauseStartEvent()
    {
        iconImage.sprite = PlayerMovement.Instance.pSkill.GetNormalSkillIcon(index);
    }

    /// <summary>
    /// Called on press. timeState picks which option's isChargeSkill flag applies, and a skill
    /// without that flag does nothing here.
    /// </summary>
    public void PressButton()
    {
        if (index == -1)
        { return; }

        if(StageTimeManager.Instance.timeState)
        {
            if(GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].composingSkillOption.isChargeSkill)
            {
                PlayerMovement.Instance.pSkill.PressSkill();
            }
        }
        else
        {
            if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].normalSkillOption.isChargeSkill)
            {
                PlayerMovement.Instance.pSkill.PressSkill();
            }
        }
    }

    /// <summary>
    /// On release, a charge skill is passed to PressUpSkill together with its index and this slot;
    /// other skills are ignored.
    /// </summary>
    public void PressButtonOn()
    {
        if (index == -1)
        { return; }

        if (StageTimeManager.Instance.timeState)
        {
            if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].composingSkillOption.isChargeSkill)
            {
                PlayerMovement.Instance.pSkill.PressUpSkill(index, ref slot);
            }
        }
        else
        {
            if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].normalSkillOption.isChargeSkill)
            {
                PlayerMovement.Instance.pSkill.PressUpSkill(index, ref slot);
            }
        }
    }

    public void DownButton()
    {
        if (index == -1)
        { return; }

        // Only ActiveSkill slots can cast. A stack skill needs both no cooldown and at least one
        // stack, while any other skill needs only no cooldown. Example: a stack skill with
        // cooldown 0 and a playerActiveSkill stack of 0 returns without casting.
        if (slotType == SlotType.ActiveSkill)
        {
            if(StageTimeManager.Instance.timeState)
            {
                if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].composingSkillOption.isStackSkill)
                {
                    if (currentCoolTime > 0)
                    { return; }

                    if (PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack <= 0)
                    { return; }
                }
                else
                {
                    if (currentCoolTime > 0)
                    { return; }
                }
            }
            else
            {
                if (GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[index].activeSkillIndexID].normalSkillOption.isStackSkill)
                {
                    if (currentCoolTime > 0)
                    { return; }

                    if (PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack <= 0)
                    { return; }
                }
                else
                {
                    if (currentCoolTime > 0)
                    { return; }
                }
            }

            PlayerMovement.Instance.pSkill.ActiveSkill(index , ref slot);
        }
    }

    public void SetStackCoolTime(float _t)
    {
        // If a refill is already running, the call returns at once. isCountStack is cleared only
        // when the coroutine reaches the maximum stack.
        if (isCountStack)
        { return; }

        Timing.RunCoroutine(StackCoolTIme(_t));

        isCountStack = true;
    }
    public void SetCoolTime(float _t)
    {
        // Killing the previous handle first means a new cooldown replaces the running one, so two
        // coroutines never write currentCoolTime at once.
        Timing.KillCoroutines(coolTimeRoutine);
        coolTimeRoutine = Timing.RunCoroutine(CoolTIme(_t));
    }

    IEnumerator<float> StackCoolTIme(float _time)
    {
        while (true)
        {
            // Each pass of the outer loop refills one stack: it counts _time down, adds 1, and
            // stops once the count reaches GetSkillMaxStack. Example: with max 3, stack 1 and
            // _time 2, the count reaches 2 after about 2 s and 3 after about 4 s, and then the
            // loop ends.
            currentStackCoolTime = _time;

            stackCoolTimeImage.enabled = true;

            while (currentStackCoolTime > 0)
            {
                currentStackCoolTime -= Time.deltaTime;

                // The fill falls from 1 toward 0 as the remaining time runs out.
                stackCoolTimeImage.fillAmount = currentStackCoolTime / _time;
                yield return 0f;
            }

            PlayerMovement.Instance.pSkill.playerActiveSkill[index].AddStack(1);

            stackText.text = PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack.ToString();

            if (PlayerMovement.Instance.pSkill.playerActiveSkill[index].currentStack >= PlayerMovement.Instance.pSkill.GetSkillMaxStack(index))
            {
                // Clearing the flag lets the next SetStackCoolTime call start a new refill.
                isCountStack = false;
                break;
            }


            yield return 0f;
        }



        stackCoolTimeImage.enabled = false;
        yield return 0f;
    }


    IEnumerator<float> CoolTIme(float _time)
    {
        // Example: with _time 5 the image starts full, is about half filled after 2.5 s, and is
        // hidden once currentCoolTime drops to 0 or below. With _time 0 the loop is skipped, so
        // there is no division by zero and the image is hidden at once.
        currentCoolTime = _time;

        coolTimeImage.enabled = true;

        while (currentCoolTime > 0)
        {
            currentCoolTime -= Time.deltaTime;

            coolTimeImage.fillAmount = currentCoolTime / _time;
            yield return 0f;
        }

        coolTimeImage.enabled = false;
        yield return 0f;
    }
}
