/// <summary>
/// A town without battle or a battle stage.
/// </summary>
public enum LevelType
{
    NonBattle,
    Battle
}
