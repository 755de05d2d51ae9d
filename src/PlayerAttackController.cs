/*
 * Holds the equipped weapon, its storage object and the attack effect settings, and passes the
 * moment an attack starts to any subscribers through the attackStart event.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerMovement))]
public class PlayerAttackController : MonoBehaviour
{
    [Header ("WeaponState")]
    public WeaponStats currentRightWeapon;
    public GameObject currentWeaponStorage;

    #region Weapon Effect

    public Transform attackEffectPos;
    public GameObject attackEffectPrefab;

    #endregion

    #region Particle Attack Effect

    [Header("Particle Attack Effect")]
    public bool enableAttackEffect = true;

    #endregion

    #region Event

    public delegate void attackEvent();
    public event attackEvent attackStart;

    /// <summary>
    /// Raised by PlayerAnimatorEvent.WeaponAttackEffect; it does nothing when there are no
    /// subscribers.
    /// </summary>
    public void AttackStart()
    {
        if(attackStart != null)
        {
            attackStart();
        }
    }

    #endregion
}
