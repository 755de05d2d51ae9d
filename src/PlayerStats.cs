/*
 * Abstract base for the player's stats, stored in anti-cheat obscured types. GetExp adds
 * experience and raises levels while enough experience is stored. On any level gain it first shows
 * the old and new power, armor and health values in GlobalManager's texts, then applies them.
 * Armor is set from the level, while power and max health grow by the sum of the new level
 * numbers.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class PlayerStats :MonoBehaviour
{

    [Space]
    public ObscuredFloat maxHealth;
    public ObscuredFloat currentHealth;

    [Space]
    public ObscuredInt playerpower;
    public ObscuredInt playerBasicForce;
    public ObscuredInt playerArmor;

    [Space]
    public ObscuredInt playerAddPower;
    public ObscuredInt playerAddHealth;
    public ObscuredInt playerAddArmor;
    public ObscuredFloat playerAddMoveSpeed;

    public ObscuredFloat playerAddAttackSpeed;



    [Space]
    public ObscuredFloat attackSpped;

    public ObscuredFloat playerSpeed;

    [Space]
    public ObscuredInt currentCoreAmount;
    public ObscuredInt maxCoreAmount;


    [Header("Stats")]
    public ObscuredInt playerLevel = 1;
    public ObscuredInt playerMaxLevel = 50;
    public ObscuredFloat playerRotationSpeed = 40f;
    public ObscuredFloat playerRollSpeed = 3f;

    [Space]

    public ObscuredFloat currentExp = 0;
    /// <summary>
    /// Experience needed for the next level; after each level-up it grows by five times the new
    /// level.
    /// </summary>
    public ObscuredFloat nextExp = 5;

    [Space]
    public ObscuredFloat hitRecoveryTime = 1f;

    [Header("Stats")]
    public passiveStats currentPassiveStats;
    [HideInInspector]
    public int previousLevel = 1;



    public virtual void GetExp(ObscuredFloat exp)
    {

        currentExp = currentExp + exp;
        previousLevel = playerLevel;
        int levelSum = 0;

        // Can raise several levels from one gain, up to playerMaxLevel. From level 1 with nextExp
        // 5, gaining 12 gives level 2 with 7 left over, then nextExp becomes 15.
        while (currentExp >= nextExp && playerLevel < playerMaxLevel)
        {
            playerLevel += 1;
            // levelSum adds the new level number, not 1. Rising from level 1 to level 3 gives 2 +
            // 3 = 5, so power gains 5 and max health gains 25.
            levelSum += playerLevel;
            currentExp -= nextExp;
            nextExp = nextExp + (playerLevel * 5);
        }


        if(playerLevel != previousLevel)
        {
            GlobalManager.Instance.powerStatText.text = string.Format("Power {0} -> <color=red>{1}</color>" ,playerpower , playerpower + levelSum);
            // playerLevel / 2 is integer division before FloorToInt, and armor is replaced rather
            // than added to; levels 4 and 5 both give armor 2.
            GlobalManager.Instance.armorStatText.text = string.Format("Armor {0} -> <color=red>{1}</color>", playerArmor , Mathf.FloorToInt(playerLevel / 2));
            GlobalManager.Instance.healthStatText.text = string.Format("Health {0} -> <color=red>{1}</color>", maxHealth , maxHealth + (levelSum * 5));


            // Each level gained adds its own bonus, also when several were gained at once.
            playerpower += levelSum;
            playerArmor = Mathf.FloorToInt(playerLevel / 2);
            maxHealth += (levelSum * 5);

        }

    }

    [System.Serializable]
    public class passiveStats
    {
        public ObscuredInt passivePower;

        public ObscuredFloat passiveArmor;

        public ObscuredFloat passiveHealth;
    }

}
