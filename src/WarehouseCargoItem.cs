/*
 * A package the player carries to a warehouse shelf; it holds entries counted in boxes and
 * converts them into units and into volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class WarehouseCargoItem : InteractableItem
{
    public List<WarehouseItem> warehouseItem;

    public override void interactObject()
    {
        pickUpItem();
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PickUpItem", 1f);
    }

    public float GetTotalAmount()
    {
        float amount = 0;
        foreach (WarehouseItem warehouseItem in warehouseItem)
        {
            // Boxes times units per box times volume per unit: 2 boxes of 12 units at 0.5 give 12.
            amount += warehouseItem.Amount * warehouseItem.item._shopItemData.amount * warehouseItem.item.warehouseVolume;
        }

        return amount;
    }

    public List<WarehouseItem> GetFinalList()
    {
        foreach (WarehouseItem warehouseItems in warehouseItem)
        {
            // Multiplies the stored amounts in place, so each call scales them again.
            warehouseItems.Amount = warehouseItems.Amount * warehouseItems.item._shopItemData.amount;
        }
        return warehouseItem;
    }
}
