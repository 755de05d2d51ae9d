using UnityEngine;

/// <summary>
/// An item of the item table; ids below 21000 are counted items, cores (Item_Core) have 21000 and
/// up.
/// </summary>
[System.Serializable]
public class Item
{
    public int id;
    public string name;
    public string description;
    public Sprite image;
}
