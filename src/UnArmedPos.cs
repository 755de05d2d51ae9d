/// <summary>
/// Which limb collider an unarmed enemy attack turns on.
/// </summary>
public enum UnArmedPos
{
    LeftArm,
    RightArm,
    LeftLeg,
    RightLeg
}
