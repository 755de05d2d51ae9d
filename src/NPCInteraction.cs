/// <summary>
/// What an NPC opens first when the player interacts with it.
/// </summary>
public enum NPCInteraction
{
    none,
    Talking,
    Choices
}
