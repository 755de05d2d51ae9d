/// <summary>
/// Item ids used in code.
/// </summary>
public class ITEMS
{
    public const int Core_Scraps = 20001;
}
