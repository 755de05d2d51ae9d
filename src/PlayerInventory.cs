/*
 * Holds the player's item counts by id, the set of owned cores and the core equipped in each slot,
 * and sums the stats of the equipped cores. AddItem and RemoveItem change stacks and save the
 * inventory each time; cores live in a set so each id appears only once. InitStats rebuilds the
 * totals from myCoreSlots and refreshes the stats window, so it has to run after any slot change.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory : MonoBehaviour {
    //코어 인벤토리는 소비 아이템과 달리 중복되지않도록 HashSet을 이용하여 Add와 Remove를 구현합니다.
    public int[] myCoreSlots;
    /// <summary>
    /// Replaced with a new instance in Start, so values set in the Inspector are discarded.
    /// </summary>
    public EquipmentStats stats;
    public Dictionary<int, int> inventory = new Dictionary<int, int>();
    public HashSet<int> coreInventory = new HashSet<int>();

    public void InitStats() {
        stats.totalAttack = 0;
        stats.totalHealth = 0;
        stats.totalArmor = 0;
        stats.totalASpeed = 0;
        stats.totalMSpeed = 0;

        // Only slots holding a real core add to the totals; for example, slots {-1, 20000, 5} sum
        // only core 5's stats.
        for (int i = 0; i < myCoreSlots.Length; i++) {
            if (myCoreSlots[i] != -1 && myCoreSlots[i] != 20000) {
                stats.totalAttack += TextJsonData.Instance.GetCoreInfo(myCoreSlots[i]).attack;
                stats.totalHealth += TextJsonData.Instance.GetCoreInfo(myCoreSlots[i]).health;
                stats.totalArmor += TextJsonData.Instance.GetCoreInfo(myCoreSlots[i]).armor;
                stats.totalASpeed += TextJsonData.Instance.GetCoreInfo(myCoreSlots[i]).attackSpeed;
                stats.totalMSpeed += TextJsonData.Instance.GetCoreInfo(myCoreSlots[i]).moveSpeed;
            }
        }
        GlobalManager.Instance.statsWindow.UpdateStats();
    }

    // Start is called before the first frame update
    void Start() {
        stats = new EquipmentStats();
    }
    public void AddItem(int id, int count) {
        if (!inventory.ContainsKey(id)) {
            inventory.Add(id, 0);
        }
        // New ids start at 0 before the count is added, so AddItem(7, 3) on an empty inventory
        // leaves 3.
        inventory[id] += count;
        SaveMgr.Instance.SaveInventory();
    }

    public void RemoveItem(int id, int count) {
        if (!inventory.ContainsKey(id)) {
            return;
        }
        // A count reaching zero or below drops the key, so GetItemCount then reports 0. Removing
        // an absent id does nothing and skips the save.
        inventory[id] -= count;
        if (inventory[id] <= 0) {
            inventory.Remove(id);
        }
        SaveMgr.Instance.SaveInventory();
    }

    public int GetItemCount(int id) {
        if (!inventory.ContainsKey(id)) {
            return 0;
        }

        return inventory[id];
    }

    //코어는 중복 금지 이므로 코어는 add , Remove가 추가적으로 구현됨.
    public void AddCore(int id) {
        if (coreInventory.Contains(id)) {
            Debug.Log("You have already this core");
            return;
        }
        coreInventory.Add(id);
    }


    public void RemoveCore(int id) {
        if (coreInventory.Contains(id) == false) {
            Debug.Log("You don't have this core");
            return;
        }
        coreInventory.Remove(id);
    }

    /// <summary>
    /// Returns the set's enumerator; RebellTap walks it to fill its choice buttons.
    /// </summary>
    public IEnumerator<int> GetCoreInventory() {
        return coreInventory.GetEnumerator();
    }
}
