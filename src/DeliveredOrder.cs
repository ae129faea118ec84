/*
 * Records what the player placed on the order tray: a list of coffee containers, and item stacks
 * counted per inventory item.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DeliveredOrder
{
    public List<Container> CoffeeContainer = new List<Container>();
    public List<itemSet> ItemList = new List<itemSet>();

    /// <summary>
    /// Raises the count of the matching entry, or adds a new entry at 1.
    /// </summary>
    public void AddToItemList(InventoryItem item)
    {
        bool isItemInTheList = false;
        foreach (var i in ItemList)
        {
            if (i.Item == item)
            {
                isItemInTheList = true;
                i.amount = i.amount + 1;
            }
        }

        if (!isItemInTheList)
        {
            ItemList.Add(new itemSet(item, 1));
        }
    }

    public void AddToCoffeeList(Container container)
    {
        CoffeeContainer.Add(container);
    }
    
    public void RemoveFromItemList(InventoryItem item)
    {
        // Runs backward so RemoveAt keeps unvisited indices valid; any entry at zero or below is
        // removed, not only the one just decremented.
        for(int i = ItemList.Count - 1; i >= 0; i--)
        {
            if (ItemList[i].Item == item)
            {
                ItemList[i].amount = ItemList[i].amount - 1;
            }
            if(ItemList[i].amount <= 0)
            {
				ItemList.RemoveAt(i);
			}
		}
	}

    public void RemoveFromCoffeeList(Container container)
    {
        CoffeeContainer.Remove(container);
    }
}
