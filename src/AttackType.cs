/// <summary>
/// How an enemy attack state deals its hit (EnemyAttackTrigger, EnemyAttackController).
/// </summary>
public enum AttackType
{
    Unarmed,
    MeleeWeapon,
    RangeWeapon,
    Generic,
    RayCasting
}
