/// <summary>
/// Who fired a bullet; Enemy is its only value.
/// </summary>
public enum BulletActor
{
    Enemy
}
