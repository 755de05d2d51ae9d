/// <summary>
/// Which virtual camera CamPivotChanger switches to.
/// </summary>
public enum CamSide
{
    Normal,
    Left,
    Right,
    Front
}
