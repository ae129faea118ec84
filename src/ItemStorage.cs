/*
 * Holds a fixed set of slots on a piece of furniture and fills them either with items spawned from
 * warehouse stock or with the item the player is carrying. Awake points every slot's SlotUpdated
 * at StorageUpdate, so slot changes reach listeners through StorageUpdated, which the fill methods
 * also invoke directly. Interacting while carrying a container, cup or snack puts it in the first
 * empty slot. Any other interaction opens the storage UI, whose buttons call FillSlots.
 * GetFullList and AddListToSlots keep slot positions, with null standing for an empty slot.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Photon.Pun;
using UnityEngine;

public class ItemStorage : InteractableItem
{
    [SerializeField]
    private int capacity;

    [SerializeField]
    private List<InventoryItem> storableItems;

    [SerializeField]
    private ItemStorageSlot[] storageSlots;
    
    /// <summary>
    /// Set to the total number of slots in Awake, not the number of empty ones.
    /// </summary>
    private int storageCapacity;

    public Action StorageUpdated;

    private void Awake()
    {
        base.Awake();
        StorageUpdated = null;
        // Replaces the inspector value with the count of slots that are empty at this moment.
        capacity = GetEmptySlotCount();
        effect = GetComponent<HighlightPlus.HighlightEffect>();
        storageCapacity = storageSlots.Length;
        foreach (ItemStorageSlot i in storageSlots)
        {
            // Plain assignment, so each slot reports to this storage alone and any handler it
            // already had is replaced.
            i.SlotUpdated = StorageUpdate;
        }
    }

    public void StorageUpdate()
    {
        StorageUpdated?.Invoke();
    }

    public int GetEmptySlotCount()
    {
        int emptySlots = 0;
        foreach (ItemStorageSlot i in storageSlots)
        {
            if (!i.settedObject)
            {
                emptySlots++;
            }
        }

        return emptySlots;
    }
    
    public bool HasEmptySlot()
    {
        if (GetEmptySlotCount() == 0)
        {
            return false;
        }

        return true;
    }

    public void FillSlots(WarehouseItem itm)
    {
        if (!HasEmptySlot())
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false,true,false,false,"");
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound",1f);
            return;
        }

        // The request is clamped first to the stock and then to the free slots: asking for 10 with
        // 6 in stock and 4 empty slots places 4.
        int currentStockAmount = MainSystemController.MainController.warehouseController.GetItemCount(itm.item);
        if (currentStockAmount < itm.Amount)
        {
            itm.Amount = currentStockAmount;
        }

        List<ItemStorageSlot> emptySlotList = GetEmptySlotList();

        if (emptySlotList.Count >= 0 && emptySlotList.Count < itm.Amount)
        {
            itm.Amount = emptySlotList.Count;
        }
        
        // Each pass takes one unit from the warehouse; if that fails the loop stops, so fewer
        // items than Amount can end up placed.
        for (int i = 0; i < itm.Amount; i++)
        {
            if (MainSystemController.MainController.warehouseController.DecreaseItemCount(itm.item,1))
            {
                GameObject od = MainSystemController.MainController.spawnManager.spawnObject(itm.item.itemPrefab,
                    emptySlotList[i].transform.position, emptySlotList[i].transform.rotation);
                // SetParent keeps the world transform, which would change localScale under a
                // scaled slot, so the prefab's own local scale is put back afterwards.
                Vector3 templScale = od.transform.localScale;
                od.transform.SetParent(emptySlotList[i].transform, true);
                od.transform.localScale = templScale;
                emptySlotList[i].SetItemToSlot(od.GetComponent<InteractableItem>());
            }
            else
            {
                break;
            }
        }
        
        CustomEventSystem.TriggerCustomEvent("place_item_on_shelf");
        StorageUpdated?.Invoke();
    }

    /// <summary>
    /// Returns false and shows a toast when no slot is free; otherwise the item goes to the first
    /// empty slot and true is returned.
    /// </summary>
    public bool AddToSlot(InteractableItem itm)
    {
        List<ItemStorageSlot> emptySlotList = GetEmptySlotList();

        if (emptySlotList.Count > 0)
        {
            // Stops the pickup manager's running tweens so they don't pull the item away while it
            // moves to the slot.
            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
            MainSystemController.MainController.pickupManager.itemPickTween.Kill();
            MainSystemController.MainController.pickupManager.itemPickRotateTween.Kill();
            Vector3 templScale = itm.transform.localScale;
            itm.transform.SetParent(emptySlotList[0].transform,true);
            itm.transform.localScale = templScale;
            MainSystemController.MainController.pickupManager.itemPlaceTween = itm.transform.DOMove(emptySlotList[0].transform.position, MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f);
            if (itm.placeSound != null)
            {
                // An empty tween of the same length on a placeholder object serves as a timer,
                // playing the place sound when the move ends.
                MainSystemController.MainController.pickupManager.EmptyTweenObject.transform.DOMove(Vector3.zero,MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
                    .onComplete = () =>
                    MainSystemController.MainController._animationController._Controller.playCustomAudioClip(
                        itm.placeSound, 0.5f);
            }
            
            // The slot is claimed at once, before the move finishes, so a second call already sees
            // it taken.
            emptySlotList[0].SetItemToSlot(itm);
            StorageUpdated?.Invoke();
            return true;
        }
        else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false, true, false, false, "");
            return false;
        }
    }

    /// <summary>
    /// Puts each entry into the slot at the same index; null entries and entries past the last slot
    /// are skipped, so a list from GetFullList restores the same layout.
    /// </summary>
    public void AddListToSlots(List<InteractableItem> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i] && storageSlots.Length > i)
            {
                storageSlots[i].SetItemToSlot(itemList[i]);
                StorageUpdated?.Invoke();
            }
        }
    }

    public List<InventoryItem> GetStorableItemList()
    {
        return storableItems;
    }

    public override void interactObject()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.pickedItem;
        if (pickedItem)
        {
            // Only these three carried types go into the storage; anything else carried, or an
            // empty hand, opens the storage UI.
            if (pickedItem._type == interactableType.container || pickedItem._type == interactableType.cup || pickedItem._type == interactableType.Snack)
            {
                if (HasEmptySlot())
                {
                    if (AddToSlot(pickedItem))
                    {
                        MainSystemController.MainController.pickupManager.ResetPickItem();
                        MainSystemController.MainController.cafeController.UpdateFridgeContent();
                    }
                }
                else
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false, true, false, false, "");
                }
            }
            else
            {
                MainSystemController.MainController._gameUIController.itemStorageUIController.OpenStorageUI(this,MainSystemController.MainController.warehouseController.GetItemsOnStock(GetStorableItemList()));
            }
        }
        else
        {
            MainSystemController.MainController._gameUIController.itemStorageUIController.OpenStorageUI(this,MainSystemController.MainController.warehouseController.GetItemsOnStock(GetStorableItemList()));
        }
        
        
    }

    /// <summary>
    /// Keeps the order of storageSlots, so the first entry is the empty slot with the lowest index.
    /// </summary>
    private List<ItemStorageSlot> GetEmptySlotList()
    {
        List<ItemStorageSlot> emptySlots = new List<ItemStorageSlot>();
        foreach (ItemStorageSlot i in storageSlots)
        {
            if (i.IsEmpty())
            {
                emptySlots.Add(i);
            }
        }

        return emptySlots;
    }

    public List<InteractableItem> GetStoredItems()
    {
        List<InteractableItem> items = new List<InteractableItem>();
        foreach (ItemStorageSlot i in storageSlots)
        {
            if (!i.IsEmpty())
                items.Add(i.settedObject);
        }

        return items;
    }
    
    /// <summary>
    /// Unlike GetStoredItems, empty slots stay in the list as null, so its length and order match
    /// storageSlots.
    /// </summary>
    public List<InteractableItem> GetFullList()
    {
        List<InteractableItem> items = new List<InteractableItem>();
        foreach (ItemStorageSlot i in storageSlots)
        {
            if (!i.IsEmpty())
                items.Add(i.settedObject);
            else
                items.Add(null);
        }

        return items;
    }

    /// <summary>
    /// Clears every slot's reference and fires its update; the item objects themselves stay in the
    /// scene.
    /// </summary>
    public void ResetSlots()
    {
        foreach (ItemStorageSlot i in storageSlots)
        {
            i.RemoveItem();
        }
    }
}
