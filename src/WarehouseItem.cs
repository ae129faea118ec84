/*
 * Pairs an inventory item with a unit count; every write to Amount, including writes from the
 * constructors, raises OnItemCountChanged with the new value.
 */
using System;

[Serializable]
public class WarehouseItem
{
    public InventoryItem item;

    private int _amount;
    public Action<int> OnItemCountChanged;
    public int Amount
    {
        get
        {
            return _amount;
        }
        set
        {
            _amount = value;
            OnItemCountChanged?.Invoke(value);
        }
    }

    public WarehouseItem(InventoryItem item, int amount)
    {
        this.item = item;
        Amount = amount;
    }
    
    public WarehouseItem(InventoryItem item)
    {
        this.item = item;
        Amount = 1;
    }
    
    /// <summary>
    /// Copies the item and the amount but not the OnItemCountChanged handlers.
    /// </summary>
    public WarehouseItem(WarehouseItem item)
    {
        this.item = item.item;
        Amount = item.Amount;
    }
}
