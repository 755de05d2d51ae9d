/*
 * Handles the player's weapon-swing and footstep moments, reading every setting from the
 * PlayerMovement singleton and spawning the visual effects from the "Effects" pool.
 */
using UnityEngine;

public class PlayerAnimatorEvent : MonoBehaviour
{
    /// <summary>
    /// Spawns the attack effect at attackEffectPos and arms its WeaponDamageTrigger with
    /// GetPlayerPower and playerBasicForce truncated to int. The attack controller's AttackStart
    /// event fires even when no effect prefab is set.
    /// </summary>
    public void WeaponAttackEffect()
    {
        if (PlayerMovement.Instance.attackCobtroller.attackEffectPrefab != null)
        {
            Transform tempWeaponEffect = PathologicalGames.PoolManager.Pools["Effects"].Spawn(PlayerMovement.Instance.attackCobtroller.attackEffectPrefab, PlayerMovement.Instance.attackCobtroller.attackEffectPos.position, PlayerMovement.Instance.attackCobtroller.attackEffectPos.rotation);
            WeaponDamageTrigger tempWeaponScript = tempWeaponEffect.GetComponent<WeaponDamageTrigger>();
            tempWeaponScript.SetAttackTrigger(PlayerMovement.Instance.GetPlayerPower(), (int)PlayerMovement.Instance.playerBasicForce);
        }

        PlayerMovement.Instance.attackCobtroller.AttackStart();
    }

    public void FootR()
    {
        // No footstep sound or smoke plays while ActionCondition reports an attack, a roll or a
        // knockdown.
        if (PlayerMovement.Instance.ActionCondition())
        {
            return;
        }

        GlobalAudioManager.Instance.PlaySE(PlayerMovement.Instance.footSound, true);
        PathologicalGames.PoolManager.Pools["Effects"].Spawn(PlayerMovement.Instance.smokePrefab, PlayerMovement.Instance.rightFoot.transform.position, Quaternion.identity);
    }

    public void FootL()
    {
        if (PlayerMovement.Instance.ActionCondition())
        {
            return;
        }

        GlobalAudioManager.Instance.PlaySE(PlayerMovement.Instance.footSound, true);
        PathologicalGames.PoolManager.Pools["Effects"].Spawn(PlayerMovement.Instance.smokePrefab, PlayerMovement.Instance.leftFoot.transform.position, Quaternion.identity);
    }
}
