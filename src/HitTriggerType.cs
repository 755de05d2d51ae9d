/// <summary>
/// Declares the hit trigger kinds; Obstacle is the only one.
/// </summary>
public enum HitTriggerType
{
    Obstacle
}
