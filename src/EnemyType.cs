/// <summary>
/// The kind of an enemy; Soldier is its only value.
/// </summary>
public enum EnemyType
{
    Soldier
}
