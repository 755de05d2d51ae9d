/// <summary>
/// One learned active skill: its ID in GlobalSkillManager.activeSkillData and its stacks left.
/// </summary>
[System.Serializable]
public class ActiveSkillData
{
    public int activeSkillIndexID;

    public int currentStack;

    public void AddStack(int amount)
    {
        currentStack += amount;
    }
}
