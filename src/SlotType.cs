/// <summary>
/// Declares the slot kinds; ActiveSkill is the only one.
/// </summary>
public enum SlotType
{
    ActiveSkill
}
