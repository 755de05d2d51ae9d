/// <summary>
/// Normal: a normal hit, Down: knocks the player down, BreakeDefense: ignores a front guard.
/// </summary>
public enum AttackTriggerType
{
    Normal,
    Down,
    BreakeDefense
}
