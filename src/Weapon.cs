/*
 * Serializable skill data classes that are edited in the inspector. BaseSkill holds the shared
 * name, icon, description and level. ActiveSkill adds per-level stats plus objects and options for
 * its normal and composing forms. PassiveSkil adds per-level stat bonuses stored in obscured
 * types.
 */
using UnityEngine;

[System.Serializable]
public class BaseSkill
{
    public int skillLevel;
    [Space(10)]
    public Sprite skillIcon;
    public int skillMaxLevel = 1;
    [Space(10)]
    public string skillName = "Null Name";
    [TextArea]
    public string skillDescription = "Null Description";
}

[System.Serializable]
public class ActiveSkillLevelStats
{
    public int skillCost;

    public float skillCoolTime;

    public int skillMaxStack;

    public float skillStackCoolTime;

    public int skillDamage;

    public float skillChargeTime = 1f;

    public int powerMultiply = 1;
}
[System.Serializable]
public class ActiveSkill : BaseSkill
{
    public Sprite composingSkillIcon;

    [Space(10)]
    public bool disableActionPlay;

    [Space(10)]
    public GameObject skillObj;
    public GameObject skillComposingObj;

    [Space(10)]
    public ActiveSkillLevelStats[] baseStats;

    [Space(10)]
    public ActiveOption normalSkillOption;
    public ActiveOption composingSkillOption;

    public bool changeComposingSkill = true;
}
[System.Serializable]
public class PassiveSkillLevelStats
{
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat addHealth;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt addPowerStat;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt addArmorStat;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt addForceStat;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat addMoveSpeedStat;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat addAttackSpeedStat;

}
[System.Serializable]
public class PassiveSkil : BaseSkill
{
    public PassiveSkillLevelStats[] baseStats;

    public GameObject passiveSkillObject;
    public bool useStatsPassive = true;
}
