/*
 * Finds the weapon trail on this object if none is assigned, then initializes it and leaves it off
 * until an attack state turns it on.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponStats : MonoBehaviour
{

    public XftWeapon.XWeaponTrail weaponTrail;

    private void Awake()
    {
        if(weaponTrail == null)
        {
            weaponTrail = GetComponent<XftWeapon.XWeaponTrail>();
        }

        if(weaponTrail != null)
        {
            weaponTrail.Init();
            weaponTrail.Deactivate();
        }
    }
}
