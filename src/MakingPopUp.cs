/// <summary>
/// Indexes of MakingWindow's pop-ups.
/// </summary>
public enum MakingPopUp
{
    Making,
    Complite
}
