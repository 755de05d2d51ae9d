/// <summary>
/// FSM state of an enemy or the boss.
/// </summary>
public enum EnemyStats
{
    Idle,
    Chase,
    Battle,
    Down,
    Stop,
    Die
}
