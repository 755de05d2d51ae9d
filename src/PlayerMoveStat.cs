/// <summary>
/// Two states of the player's movement: Idle and Move.
/// </summary>
public enum PlayerMoveStat
{
    Idle,
    Move
}
