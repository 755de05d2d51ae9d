/// <summary>
/// Totals of the cores in the player's slots (PlayerInventory.InitStats).
/// </summary>
[System.Serializable]
public class EquipmentStats
{
    public int totalAttack;
    public int totalHealth;
    public int totalArmor;
    public int totalASpeed;
    public int totalMSpeed;
}
