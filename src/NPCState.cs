/// <summary>
/// Whether an NPC is idle or talking to the player.
/// </summary>
public enum NPCState
{
    Idle,
    Talking
}
