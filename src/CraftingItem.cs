using UnityEngine;
using System;

/// <summary>
/// this defines a craftable item with all its variations in price and size
/// </summary>
public class CraftingItem : MonoBehaviour
{
    [Space]
    public CraftingType craftingType;
    [Range(0.5f, 10f)]
    public float craftingTime;
    [Header("Crafting Output")]
    public InventoryItem craft;
    /// <summary>
    /// The number of units produced by one craft.
    /// </summary>
    public int outputAmount;
    [Header("Crafting Needs")]
    [SerializeField]
    public itemSet[] neededItems;
}

/// <summary>
/// this defines an item to be used in a crafting system
/// </summary>
[Serializable]
public class itemSet
{
    public System.Action<itemSet> AmountUpdate;
    private int _amount = 0;
    public int amount
    {
        get
        {
            return _amount;
        }
        // The listener runs before the new value is stored, so inside the callback the amount
        // property still returns the old value.
        set
        {
            AmountUpdate?.Invoke(this);
            _amount = value;
        }
    }
    public InventoryItem Item;
    public itemSet(InventoryItem item, int amount)
    {
        Item = item;
        this.amount = amount;
    }
}
