/// <summary>
/// Idle: weapon stowed, no attack. Battle: weapon in hand.
/// </summary>
public enum PlayerBattleStat
{
    Idle,
    Battle
}
