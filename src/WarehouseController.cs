/*
 * Keeps the warehouse stock list, its used volume and its capacity, and shows how full the
 * warehouse is with visible boxes on the shelves. Capacity is 25 per active shelf and is
 * recomputed when an environment upgrade fires. Reserved volume is the sum of queued cargo and is
 * recomputed when the cargo queue changes. Every add or decrease recalculates occupancy, updates
 * the shelf boxes and invokes uiUpdateEvent. Initialize has to run first, since it sets the cargo
 * manager and the list and subscribes the handlers that OnDisable removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class WarehouseController : MonoBehaviour
{
    private CargoManager cargoManager;
    public int capacity;

    [SerializeField]
    public List<WarehouseItem> itemList;

    public List<WarehouseShelf> storageShelfs;
    
    private int perShelfCapacity = 25;

    public UnityEvent uiUpdateEvent;

    /// <summary>
    /// Volume of cargo still in the queue; HasSpace and GetEmptyCapacity leave it out.
    /// </summary>
    public float reservedCapacity { get; private set; }
    
    public Action<WarehouseItem> OnItemAdded;

    private float occupancy = 0;

    public float GetOccupancy()
    {
        return occupancy;
    }

    public int GetCapacity()
    {
        return capacity;
    }

    public void Initialize(CargoManager cargoManager, List<WarehouseItem> savedList)
    {
        this.cargoManager = cargoManager;
        // The saved list becomes the stock list itself. OnItemAdded is called without a null check
        // here, so a handler must be attached before Initialize.
        itemList = savedList;
        foreach (WarehouseItem warehouseItem in savedList)
        {
            OnItemAdded(warehouseItem);
        }
        
        CalculateCapacity();
        MainSystemController.MainController.environmentUpgradeSystem.UpgradeTriggered +=
            CalculateCapacity;
        this.cargoManager.CargoQueueUpdated += CalculateCargoReservedVolume;
        RecalculateOccupancy();
        uiUpdateEvent.Invoke();
    }

    public void CalculateCargoReservedVolume()
    {
        float tempReservedCapacity = 0f;
        foreach (CargoQueue q in cargoManager.cargoQueue)
        {
            tempReservedCapacity += q.warehouseVolume;
        }

        reservedCapacity = tempReservedCapacity;
        uiUpdateEvent.Invoke();
    }

    private void OnDisable()
    {
        MainSystemController.MainController.environmentUpgradeSystem.UpgradeTriggered -=
            CalculateCapacity;
        cargoManager.CargoQueueUpdated -= CalculateCargoReservedVolume;
        OnItemAdded = null;
    }

    public void RecalculateOccupancy()
    {
        float _occupancy = 0;
        foreach (WarehouseItem warehouseItem in itemList)
        {
            // Occupancy is units times volume per unit, summed over every entry.
            _occupancy += warehouseItem.Amount * warehouseItem.item.warehouseVolume;
        }

        occupancy = _occupancy;
        // Example: occupancy 30 in capacity 50 is 60 percent; with 10 boxes on active shelves, the
        // ceiling of 6 lights 6 boxes.
        var percentage = (occupancy * 100) / capacity;
        int activeShelfCount = 0;
        foreach (WarehouseShelf item in storageShelfs)
        {
            if (item.gameObject.activeInHierarchy)
            {
                activeShelfCount += item.boxes.Length;
            }
        }

        int activeShelf = Mathf.CeilToInt(activeShelfCount * percentage / 100);
        // Boxes are lit shelf by shelf in list order: with 6 to light and shelves of 4 boxes, the
        // first lights all 4, the second its first 2, and every later shelf goes dark.
        foreach (WarehouseShelf i in storageShelfs)
        {
            if (i.boxes.Length < activeShelf)
            {
                foreach (GameObject g in i.boxes)
                {
                    g.SetActive(true);
                }
                activeShelf -= i.boxes.Length;
            }
            else
            {
                foreach (GameObject g in i.boxes)
                {
                    g.SetActive(false);
                }
                for (int j = 0; j < activeShelf; j++)
                {
                    i.boxes[j].SetActive(true);
                }
                activeShelf = 0;
            }
            
        }
    }

    /// <summary>
    /// Example: occupancy 40 and capacity 50 accept a volume of 10 but not 10.5.
    /// </summary>
    public bool HasSpace(float value)
    {
        if (occupancy + value <= capacity)
            return true;

        return false;
    }

    public void AddItem(WarehouseItem warehouseItem)
    {
        if (!HasSpace(warehouseItem.Amount * warehouseItem.item.warehouseVolume))
        {
            // A batch that does not fit is dropped whole, with only a log line.
            Debug.Log("Warehouse is full");
            return;
        }

        bool isAdded = false;
        // Matches stock by reference and merges the amount into the existing entry; only a new
        // item is appended and raises OnItemAdded.
        foreach (WarehouseItem item in itemList)
        {
            if (item.item == warehouseItem.item)
            {
                item.Amount += warehouseItem.Amount;
                isAdded = true;
            }
        }

        if (!isAdded)
        {
            itemList.Add(warehouseItem);
            OnItemAdded?.Invoke(warehouseItem);
        }

        RecalculateOccupancy();
        uiUpdateEvent.Invoke();
    }

    public bool DecreaseItemCount(InventoryItem itm, int amount)
    {
        foreach (WarehouseItem itemInStock in itemList)
        {
            if (itemInStock.item == itm)
            {
                // Only the first entry for the item is checked; too few units leave the stock
                // unchanged and return false.
                if (itemInStock.Amount >= amount)
                {
                    itemInStock.Amount -= amount;
                    if (itemInStock.Amount == 0)
                    {
                        // An emptied entry is removed, and the method returns at once, so the
                        // foreach never continues over the changed list.
                        itemList.Remove(itemInStock);
                    }

                    RecalculateOccupancy();
                    uiUpdateEvent.Invoke();
                    return true;
                }
                else
                {
                    Debug.Log("Not enough items in warehouse");
                    return false;
                }
                
            }
        }
        
        Debug.Log("Item not found in warehouse");
        return false;
    }

    public bool DecreaseItemCount(WarehouseItem itm)
    {
        bool isRemoved = false;
        foreach (WarehouseItem itemInStock in itemList)
        {
            // Here an entry with fewer units than asked is skipped, and the search goes on to
            // later entries for the same item.
            if (itemInStock.item == itm.item && itemInStock.Amount >= itm.Amount)
            {
                if (itemInStock.Amount <= 0)
                {
                    return false;
                }
                else
                {
                    itemInStock.Amount -= itm.Amount;
                    if (itemInStock.Amount == 0)
                    {
                        itemList.Remove(itemInStock);
                    }

                    isRemoved = true;
                    break;
                }
            }
        }

        if (isRemoved)
        {
            RecalculateOccupancy();
            uiUpdateEvent.Invoke();
        }
        
        return isRemoved;
    }

    public int GetItemCount(InventoryItem item)
    {
        WarehouseItem itm = GetItem(item);
        // An unknown item counts as 0.
        return itm?.Amount ?? 0;
    }

    public WarehouseItem GetItem(InventoryItem item)
    {
        foreach (WarehouseItem itemInStock in itemList)
        {
            // Unlike the add and decrease methods, lookup matches by identifierName rather than by
            // reference.
            if (itemInStock.item.identifierName == item.identifierName)
            {
                return itemInStock;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds each entry through AddItem, so each one is space-checked on its own, and one that does
    /// not fit is skipped while the rest go in.
    /// </summary>
    public void AddItemList(List<WarehouseItem> warehouseItemList, bool forcedAdd = false)
    {
        foreach (WarehouseItem itm in warehouseItemList)
        {
            AddItem(itm);
        }
    }

    /// <summary>
    /// Keeps the warehouse order, not the order of the given list.
    /// </summary>
    public List<WarehouseItem> GetItemsOnStock(List<InventoryItem> inventoryItemList)
    {
        List<WarehouseItem> returnVal = new List<WarehouseItem>();

        for(int i = 0; i < itemList.Count; i++)
        {
            if (inventoryItemList.Contains(itemList[i].item))
            {
                returnVal.Add(itemList[i]);
            }
        }
        
        return returnVal;
    }

    public float GetEmptyCapacity()
    {
        return capacity - occupancy;
    }

    public float GetReservedCapacity()
    {
        return reservedCapacity;
    }

    /// <summary>
    /// Example: three active shelves give a capacity of 75.
    /// </summary>
    public void CalculateCapacity()
    {
        int _capacity = 0;
        foreach (WarehouseShelf storageShelf in storageShelfs)
        {
            if (storageShelf.gameObject.activeInHierarchy)
            {
                _capacity += perShelfCapacity;
            }
        }

        capacity = _capacity;
        uiUpdateEvent.Invoke();
    }
}
