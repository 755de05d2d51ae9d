/// <summary>
/// What a TriggerField opens when the player enters it.
/// </summary>
public enum TriggerType
{
    Calling,
    Talking,
    Msg
}
