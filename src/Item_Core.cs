/*
 * Serializable item data for a core: scrap cost, stat bonuses and whether it is makable.
 */
using UnityEngine;

[System.Serializable]
public class Item_Core : Item {
    public int requireScraps;
    public int attack;
    public int health;
    public int armor;
    public int attackSpeed;
    public int moveSpeed;
    public bool makable;
}
