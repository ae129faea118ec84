/*
 * Holds an item ID and an amount; the amount starts at 1 in the editor and 0 elsewhere.
 */
using UnityEngine;

public class ItemData
{
    public int itemID;
    public int amount;

    public ItemData()
    {
        if (Application.isEditor)
        {
            amount = 1;
        }
        else
        {
            amount = 0;
        }
    }
}
