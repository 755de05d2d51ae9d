/// <summary>
/// Where a dialogue line's name shows; the dialogue table stores it as this order's number.
/// </summary>
public enum TalkingSide
{
    none,
    left,
    right,
    both,
    moniter
}
