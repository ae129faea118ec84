/*
 * Keeps inventory counts in step with the inventory UI, the pickup system and the economy.
 * Initialize must run first. It stores the main controller, sorts the InventoryList, builds one UI
 * tab list per category with UseItem and SellItem as callbacks, and then loads the saved entries.
 * Count changes go through increaseItemCount and decreaseItemCount. Each one updates the list,
 * refreshes the matching UI entry, fires the custom collect or use event and raises
 * inventoryChangeEvent.
 */
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class InventoryManager : MonoBehaviour
{
    [Header("Dependency")]
    private MainSystemController _MainController;
    [Header("Item List Prefab")]
    public InventoryList _inventoryList;
    [Header("Inventory Change Event")]
    public UnityEvent inventoryChangeEvent=new UnityEvent();
    public InventoryItem selectedItem;
    public GameObject pickPrefab;

    public void Initialize(MainSystemController mainController,List<itemSet> itemSet)
    {
        _MainController = mainController;

        _inventoryList.sortList();

        _MainController._gameUIController._inventoryUIController.addListItems(
            _inventoryList.GetCategoryList(itemCategory.CoffeeMachines),
            itemCategory.CoffeeMachines,
            UseItem,
            SellItem);
        _MainController._gameUIController._inventoryUIController.addListItems(
            _inventoryList.GetCategoryList(itemCategory.Decoration),
            itemCategory.Decoration,
            UseItem,
            SellItem);
        _MainController._gameUIController._inventoryUIController.addListItems(
            _inventoryList.GetCategoryList(itemCategory.Shelves),
            itemCategory.Shelves,
            UseItem,
            SellItem);

        // Saved entries are added with fromSave set, so loading a save shows no toast messages.
        AddItemList(itemSet);
    }

    public void UseItem(InventoryItem itm)
    {
        // Using an item only works while the player holds nothing. It consumes one unit and spawns
        // pickPrefab, set up as this item's cargo with its building data. It then hands the object
        // to the pickup manager, closes the inventory and unlocks the camera and movement.
        if(_MainController.pickupManager.GetPickedItem()==null)
        {
            if(decreaseItemCount(itm,1))
            {
                GameObject prefab = Instantiate(pickPrefab);
                prefab.GetComponent<CargoObject>().correspodingItem = itm;
                prefab.GetComponent<CargoObject>().ghostData = itm.buildigData;

                _MainController.pickupManager.PickupItem(prefab.GetComponent<InteractableItem>());
                _MainController._gameUIController._inventoryUIController.CloseInventory();
                MainSystemController.MainController._MouseLook.LockCameraStatic(false);
                MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
            }
        }
    }

    public void SellItem(InventoryItem itm)
    {
        // Selling is blocked with a message until the tutorial is complete. Otherwise one unit is
        // removed and half the shop price is credited; a price of 40 gives 20.
        if(!MainSystemController.MainController.cafeController.isTutorialCompleted)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1F, false, true);
        }
        else
        {
            if (decreaseItemCount(itm, 1))
            {
                TorviRa.Economy.AddToCurrency((itm._shopItemData.price / 2f));
            }
        }

        
    }

    private void Update()
    {
        
    }
    public float getEmptyVolume()
    {
        // Free space is the capacity minus the player's current volume, for example 50 - 32.5 =
        // 17.5.
        return PlayerStats.backpackCapacity - PlayerStats.playerStats.volume.statAmount;
    }

    public bool increaseItemCount(InventoryItem _item, int amount, bool sendNotification = false, bool fromSave = false)
    {
        // A missing item first gets an entry with amount 0 so the list's increase can find it; a
        // new item therefore goes from 0 to the given amount.
        if (_inventoryList.IsListContains(_item)==false)
        {
            itemSet newItem = new itemSet(_item,0);
            _inventoryList.AddToList(newItem);
        }
        _inventoryList.increaseItemCount(_item,amount,!fromSave);

        // The toast reads "<amount> <localized name> <collected text>". It is sent immediately if
        // the name lookup has already finished, or when the lookup completes otherwise.
        if(sendNotification)
        {
            string itemName = _item.itemName;
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", _item.getName());
            if (nameOp.IsDone)
            {
                itemName = nameOp.Result;
                ToastMessageSystem.sendToastMessage(amount.ToString() + " " + itemName + " " + MainSystemController.MainController._LocalizationSystem._collected_Text.GetLocalizedString().Result, 2);
            }
            else
            {
                nameOp.Completed += o => ToastMessageSystem.sendToastMessage(amount.ToString() + " " + nameOp.Result + " " + MainSystemController.MainController._LocalizationSystem._collected_Text.GetLocalizedString().Result, 2);
            }
        }

        CustomEventSystem.triggerCollectEvent(_item, amount);

        UpdateUI(_inventoryList.FindItem(_item));
        inventoryChangeEvent.Invoke();
        return true;
    }  

    public void UpdateUI(itemSet itemSet)
    {
        if (itemSet == null)
            return;

        // An item with no UI entry yet gets one created with the same use and sell callbacks. An
        // existing entry only has its amount text updated.
        InventoryUIItem _itemUI = _MainController._gameUIController._inventoryUIController._tabController.GetItemFromCategory(itemSet.Item);
        if(_itemUI==null)
        {
            MainSystemController.MainController._gameUIController._inventoryUIController.AddNewItem(itemSet,UseItem,SellItem);
        }
        else
        {
            _itemUI.setAmountText(itemSet.amount);
        }
    }

    public bool decreaseItemCount(InventoryItem _item, int amount)
    {
        // The only guard is a positive count. A false return tells UseItem and SellItem that
        // nothing was consumed, so they stop.
        if(getItemCount(_item)>0)
        {
            _inventoryList.decreaseItemCount(_item, amount);
            // The count is read again after the change, so an entry that was removed at 0 shows 0
            // in the UI.
            _MainController._gameUIController._inventoryUIController.UpdateItemCount(_item, _inventoryList.GetItemCount(_item));

            CustomEventSystem.TriggerItemUseEvent(_item, amount);
            inventoryChangeEvent.Invoke();
            return true;
        }
        return false;
        
    }
    public void AddItemArray(itemSet[] items)
    {
        foreach(itemSet item in items)
        {
            // Unlike AddItemList, this call leaves fromSave false, so each item raises the list's
            // added-to-inventory notice.
            increaseItemCount(item.Item,item.amount);
        }
    }
    public void AddItemList(List<itemSet> items)
    {
        foreach (itemSet item in items)
        {
            increaseItemCount(item.Item, item.amount, false, true);
        }
    }

    public int getItemCount(InventoryItem itm)
    {
        return _inventoryList.GetItemCount(itm);
    }
    public void openInventory(int i)
    {
        _MainController._gameUIController._inventoryUIController.openInventory();
    }

    public void selectItem(InventoryUIItem _itemUI)
    {
        InventoryItem itm = _itemUI.correspondingItem;
        // Reselecting the current item does nothing, so the buttons and click sound only trigger
        // when the selection changes.
        if(itm!= selectedItem)
        {
            selectedItem = itm;
            _MainController._gameUIController.tabMenuController.interactionButtons.SetActive(true);
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton",1f);
        }
        
    }


    public void deselectItem()
    {
        // Clears the highlight on every UI entry of the previous item before hiding the
        // interaction buttons. The click sound plays even when nothing was selected.
        if (selectedItem != null)
        {
            foreach (InventoryUIItem itemUI in selectedItem.UIItems)
            {
                itemUI.deselectItem();
            }
        }
        _MainController._gameUIController.tabMenuController.interactionButtons.SetActive(false);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
        selectedItem = null;             
    }

    public void recalculateTotalStats()
    {
    }

    public itemSet getItemByIdentificationName(string _idN)
    {
        return null;
    }

    public void ResetInventory()
    {
    }
}
