using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's learned active skills and their use from the skill slots. A slot's index points
/// into playerActiveSkill; the normal option is used while time flows, the composing one while
/// time is stopped. Stats come from baseStats[skillLevel] of the skill.
/// </summary>
public class PlayerSkill : MonoBehaviour
{
    public int skillPoints;

    public List<ActiveSkillData> playerActiveSkill = new List<ActiveSkillData>();

    [Header("UI")]
    public GameObject[] skillSlotButtons;

    // 차지 스킬: 누르기 시작한 시간과 준비된 스킬 (-1: 없음)
    private float chargeStartTime = -1f;
    private int chargeIndex = -1;

    private ActiveSkill GetSkill(int index)
    {
        return GlobalSkillManager.Instance.activeSkillData[playerActiveSkill[index].activeSkillIndexID];
    }

    private ActiveSkillLevelStats GetStats(int index)
    {
        ActiveSkill skill = GetSkill(index);
        return skill.baseStats[skill.skillLevel];
    }

    public int GetSkillMaxStack(int index)
    {
        return GetStats(index).skillMaxStack;
    }

    /// <summary>
    /// An empty slot (-1) gets the empty icon.
    /// </summary>
    public Sprite GetNormalSkillIcon(int index)
    {
        if (index == -1)
            return GlobalSkillManager.Instance.nullIcon;
        return GetSkill(index).skillIcon;
    }

    public Sprite GetComposingSkillIcon(int index)
    {
        if (index == -1)
            return GlobalSkillManager.Instance.nullIcon;
        return GetSkill(index).composingSkillIcon;
    }

    /// <summary>
    /// Called by the slot once its cooldown and stack checks pass. A charge skill is only readied
    /// here and fires from PressUpSkill.
    /// </summary>
    public void ActiveSkill(int index, ref PlayerSlotSystem slot)
    {
        if (PlayerMovement.Instance.SkillActiveCondition())
            return;

        ActiveSkill skill = GetSkill(index);
        ActiveOption option = StageTimeManager.Instance.timeState ? skill.composingSkillOption : skill.normalSkillOption;

        if (option.isChargeSkill)
        {
            chargeIndex = index;
            chargeStartTime = Time.time;
            return;
        }

        UseSkill(index, ref slot);
    }

    /// <summary>
    /// Held charge button: the charge counts from the first press.
    /// </summary>
    public void PressSkill()
    {
        if (chargeStartTime < 0f)
            chargeStartTime = Time.time;
    }

    /// <summary>
    /// Released charge button: fires the readied skill if it was held for its charge time.
    /// </summary>
    public void PressUpSkill(int index, ref PlayerSlotSystem slot)
    {
        bool charged = chargeIndex == index && chargeStartTime >= 0f
            && Time.time - chargeStartTime >= GetStats(index).skillChargeTime;

        chargeIndex = -1;
        chargeStartTime = -1f;

        if (charged && !PlayerMovement.Instance.SkillActiveCondition())
            UseSkill(index, ref slot);
    }

    /// <summary>
    /// Spawns the skill object at the player with its damage, then spends stamina, a stack and
    /// starts the slot's cooldowns.
    /// </summary>
    private void UseSkill(int index, ref PlayerSlotSystem slot)
    {
        PlayerMovement player = PlayerMovement.Instance;
        ActiveSkill skill = GetSkill(index);
        ActiveSkillLevelStats stats = skill.baseStats[skill.skillLevel];
        bool composing = StageTimeManager.Instance.timeState;
        ActiveOption option = composing ? skill.composingSkillOption : skill.normalSkillOption;

        Transform skillObj = PathologicalGames.PoolManager.Pools["Effects"].Spawn(composing ? skill.skillComposingObj : skill.skillObj, transform.position, player.model.rotation);

        // 데미지 = 스킬 데미지 + 플레이어 공격력 * 배율
        int damage = stats.skillDamage + player.GetPlayerPower() * stats.powerMultiply;
        foreach (WeaponDamageTrigger trigger in skillObj.GetComponentsInChildren<WeaponDamageTrigger>())
        {
            trigger.SetAttackTrigger(damage, (int)player.playerBasicForce);
        }

        player.steminaStat.DecreaseStemina(stats.skillCost);

        if (option.isStackSkill)
        {
            playerActiveSkill[index].AddStack(-1);
            slot.stackText.text = playerActiveSkill[index].currentStack.ToString();
            slot.SetStackCoolTime(stats.skillStackCoolTime);
        }

        slot.SetCoolTime(stats.skillCoolTime);
    }

    /// <summary>
    /// Shows or hides the skill slot buttons.
    /// </summary>
    public void SlotActiveStat(bool stat)
    {
        for (int i = 0; i < skillSlotButtons.Length; i++)
        {
            skillSlotButtons[i].SetActive(stat);
        }
    }
}
