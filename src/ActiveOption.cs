/// <summary>
/// How a skill fires in one time mode: stack skills spend a stack per use and refill them over
/// time, charge skills fire on release once held long enough.
/// </summary>
[System.Serializable]
public class ActiveOption
{
    public bool isStackSkill;

    public bool isChargeSkill;
}
