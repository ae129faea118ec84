/*
 * Holds the inventory's item counts split into three category lists. SetList stores a raw list,
 * and sortList distributes its entries by category. After that, all lookups, adds and count
 * changes go through GetCategoryList. GetInventoryData joins the three lists back into one.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryList : MonoBehaviour
{
    /// <summary>
    /// Raw list from SetList; only sortList and clearNullFromList read it.
    /// </summary>
    private List<itemSet> itemList = new List<itemSet>();
    private List<itemSet> coffeeMachines = new List<itemSet>();
    private List<itemSet> decoration = new List<itemSet>();
    private List<itemSet> shelves = new List<itemSet>();

    public void SetList(List<itemSet> settedList) { itemList = settedList;}
    /// <summary>
    /// The category lists are not cleared first, so calling this twice adds each entry twice.
    /// Entries of any other category are left out.
    /// </summary>
    public void sortList()
    {
        foreach(itemSet item in itemList)
        {
            if(item.Item.category==itemCategory.CoffeeMachines)
            {
                coffeeMachines.Add(item);
            }
            else if(item.Item.category==itemCategory.Decoration)
            {
                decoration.Add(item);
            }else if(item.Item.category==itemCategory.Shelves)
            {
                shelves.Add(item);
            }
        }
    }

    public bool IsListContains(InventoryItem _item)
    {
        if(FindItem(_item) == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Searches only the list for the item's category and matches by reference. An item whose
    /// category is none of the three gets a null list here, and the foreach throws.
    /// </summary>
    public itemSet FindItem(InventoryItem _item)
    {
        foreach(itemSet itm in GetCategoryList(_item.category))
        {
            if(itm.Item==_item)
            {
                return itm;
            }
        }

        return null;
    }

    public void AddToList(itemSet newItem)
    {
        GetCategoryList(newItem.Item.category).Add(newItem);
    }

    /// <summary>
    /// The item must already have an entry; InventoryManager adds an empty one first. Without it,
    /// FindItem returns null and this line throws.
    /// </summary>
    public void increaseItemCount(InventoryItem _item, int amount, bool notify = true)
    {
        FindItem(_item).amount += amount;
        
        if (notify)
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "item_added_inventory", 5F);
    }

    public void decreaseItemCount(InventoryItem _item, int amount)
    {
        itemSet item = FindItem(_item);
        item.amount -= amount;
        // An entry is removed only when its count lands exactly on 0, for example 1 minus 1. After
        // that, GetItemCount reports 0 for the item.
        if (item.amount == 0)
        {
            GetCategoryList(_item.category).Remove(item);
        }
    }

    public void clearNullFromList()
    {
        for (int i = itemList.Count - 1; i > -1; i--)
        {
            if (itemList[i] == null)
            {
                itemList.RemoveAt(i);
            }
        }
    }

    public int GetItemCount(InventoryItem itm)
    {
        itemSet item = FindItem(itm);
        if(item!=null)
        {
            return item.amount;
        }
        return 0;
    }

    public List<itemSet> GetCategoryList(itemCategory category)
    {
        switch(category)
        {
            case itemCategory.CoffeeMachines:
            {
                return coffeeMachines;
            }
            case itemCategory.Decoration:
            {
                return decoration;
            }
            case itemCategory.Shelves:
            {
                return shelves;
            }
        }
        return null;
    }

    public List<itemSet> GetInventoryData()
    {
        List<itemSet> allItems = new List<itemSet>();
        coffeeMachines.ForEach(p => allItems.Add(p));
        decoration.ForEach(p => allItems.Add(p));
        shelves.ForEach(p => allItems.Add(p));
        return allItems;
    }
}
