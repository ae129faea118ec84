/*
 * Keeps a shopping cart of items picked in a shop or supply tab and turns it into a cargo order on
 * checkout. A tab controller must call Initialize first, with the warehouse and a cargo type.
 * After that, item cards feed AddToShoppingList, and each cart row spawned from shopListPrefab
 * gets RemoveFromShopList, IncreaseItemCount and DecreaseItemCount as its callbacks. Items are
 * matched by identifierName, so each distinct item has one row with a unit count. Every change
 * ends in CalculateAfterListChange, which rebuilds the badge, price total and reserved volume.
 */
using System;
using System.Collections.Generic;
using TorviRa;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class ShopList : MonoBehaviour
{
    CargoType _shopListType;
    /// <summary>
    /// Maps each cart row to how many units of it are ordered. A row is found again through
    /// IsContainingShopItem by its item's identifierName.
    /// </summary>
    Dictionary<ShopItem, int> shopItems = new Dictionary<ShopItem, int>();
    /// <summary>
    /// Items already ordered while the tutorial flag was on. It is only filled in that mode, and it
    /// is used to refuse buying those items again.
    /// </summary>
    List<InventoryItem> boughtList = new List<InventoryItem>();
    WarehouseController warehouseController;
    public GameObject shopListPopup;
    public Transform contentBox;
    public GameObject shopListPrefab;
    public GameObject indicatorObject;
    public TMP_Text listCount;
    public TMP_Text totalPrice;
    public TMP_Text storageCapacity;
    public Button orderButton;

    /// <summary>
    /// Warehouse volume the current cart would take. It is recomputed only for WarehouseItem lists
    /// and stays 0 for GameObject lists.
    /// </summary>
    float _warehouseVolume = 0;
    bool _isTutorialActive;

    public void TutorialActive(bool isActive)
    {
        _isTutorialActive = isActive;
    }
    public void Initialize(WarehouseController warehouseController, CargoType type)
    {
        _shopListType = type;
        this.warehouseController = warehouseController;

        totalPrice.text = "$0";
    }

    public void AddToShoppingList(InventoryItem inventoryItem)
    {
        // Adds one more unit to the cart volume from the last change. For example, a cart at 15
        // plus a unit volume of 0.5 with amount 10 asks HasSpace about 20.
        if (!warehouseController.HasSpace(_warehouseVolume + inventoryItem.warehouseVolume * inventoryItem._shopItemData.amount))
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "stocks_full", 2f);
            return;
        }

        var isContaining = IsContainingShopItem(inventoryItem._shopItemData);

        // In tutorial mode an item already in the cart or already bought is refused, so each item
        // reaches an order at most once.
        if (_isTutorialActive)
            if (boughtList.Contains(inventoryItem) || isContaining)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "cannot_buy_more", 2f);

                return;
            }

        // A row that already exists gets one more unit. Otherwise a new row is spawned with count
        // 1 and wired to this list's callbacks.
        if (isContaining != null)
        {
            shopItems[isContaining]++;
            isContaining.SetAmount(shopItems[isContaining]);
        }
        else
        {
            var obj = Instantiate(shopListPrefab, contentBox).GetComponent<ShopItem>();
            obj.Initialize(inventoryItem, RemoveFromShopList, IncreaseItemCount, DecreaseItemCount);

            shopItems.Add(obj.GetComponent<ShopItem>(), 1);
        }

        MainSystemController.MainController._SoundSystem.ButtonClickPlay();

        UpdateShopingListCount();
        CalculateAfterListChange();
    }

    /// <summary>
    /// Drops the whole row whatever its count. The row removes its own object through
    /// RemoveShopItem.
    /// </summary>
    public void RemoveFromShopList(InventoryItem inventoryItem)
    {
        var isContaining = IsContainingShopItem(inventoryItem._shopItemData);
        if (isContaining)
        {
            shopItems.Remove(isContaining);
            isContaining.RemoveShopItem();
        }

        CalculateAfterListChange();
    }

    public void DecreaseItemCount(InventoryItem inventoryItem)
    {
        var isContaining = IsContainingShopItem(inventoryItem._shopItemData);
        if (isContaining != null)
        {
            shopItems[isContaining]--;
            isContaining.SetAmount(shopItems[isContaining]);

            // A row whose count reaches 0 is removed. The recalculation below then sees the cart
            // without it.
            if (shopItems[isContaining] <= 0)
            {
                RemoveFromShopList(inventoryItem);
            }
        }

        CalculateAfterListChange();
    }

    /// <summary>
    /// Rows call this, so the item is normally already in the cart, and in tutorial mode the
    /// increase is refused. No warehouse space check is made here.
    /// </summary>
    public void IncreaseItemCount(InventoryItem inventoryItem)
    {
        var isContaining = IsContainingShopItem(inventoryItem._shopItemData);
        
        if (_isTutorialActive)
            if (isContaining || boughtList.Contains(inventoryItem))
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "cannot_buy_more", 2f);
                return;
            }

        if (isContaining != null)
        {
            shopItems[isContaining]++;
            isContaining.SetAmount(shopItems[isContaining]);
        }

        CalculateAfterListChange();
    }

    public void ClearShoppingList()
    {
        // Each row removes its own object before the dictionary is emptied.
        foreach (var item in shopItems)
        {
            item.Key.RemoveShopItem();
        }
        shopItems.Clear();
        UpdateShopingListCount();
        CalculateAfterListChange();
    }

    public void TogglePopup()
    {
        if (shopListPopup.activeInHierarchy)
        {
            shopListPopup.SetActive(false);
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        }
        else
        {
            shopListPopup.SetActive(true);
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        }
    }

    public void DisablePopup()
    {
        shopListPopup.SetActive(false);
    }
    public void CompleteOrder()
    {
        // The order goes ahead only if the full cart price can be spent. Otherwise the cart stays
        // as it is and only a log line is written.
        if (Economy.SpendCurrency(GetListTotalPriceAmount()))
        {
            if (_shopListType == CargoType.GameObject)
            {
                List<CargoItem> cargoItems = new List<CargoItem>();
                foreach (var item in shopItems)
                {
                    CustomEventSystem.TriggerItemBuyEvent(item.Key.inventoryItem, item.Value);

                    foreach (AchievementSystem.AchievementEvent achievementEvent in item.Key.inventoryItem._shopItemData.TriggeredEvents)
                    {
                        CustomEventSystem.TriggerUnlockEvent(achievementEvent);
                    }

                    cargoItems.Add(new CargoItem(item.Key.inventoryItem, item.Value));

                }
                // In tutorial mode the money is still spent and the buy events still fire, but no
                // cargo is ordered.
                if (!_isTutorialActive)
                    CargoManager.instance.OrderCargo(cargoItems);
            }
            else if (_shopListType == CargoType.WarehouseItem)
            {
                List<WarehouseItem> cargoItems = new List<WarehouseItem>();
                foreach (var item in shopItems)
                {
                    CustomEventSystem.TriggerItemBuyEvent(item.Key.inventoryItem, item.Value);

                    // The syrup tutorial starts on the first syrup bought in each scene. The flag
                    // is stored per scene name, and GetInt gives 0 while no flag is stored yet.
                    if (PlayerPrefs.GetInt("SyrupsTutorial_" + SceneManager.GetActiveScene().name) == 0 &&
                        item.Key.inventoryItem.identifierName.Contains("syrup"))
                    {
                        MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("syrups_tutorial");
                        PlayerPrefs.SetInt("SyrupsTutorial_" + SceneManager.GetActiveScene().name, 1);
                    }
                    cargoItems.Add(new WarehouseItem(item.Key.inventoryItem, item.Value));
                }
                if(!_isTutorialActive)
                    CargoManager.instance.OrderWarehouseCargo(cargoItems);
            }

            orderButton.gameObject.SetActive(false);

            // The rows' objects are removed, but the keys stay in the dictionary until Clear, so
            // the tutorial loop below can still read their items.
            foreach (var item in shopItems)
            {
                item.Key.RemoveShopItem();
            }

            if (_isTutorialActive)
                foreach (var item in shopItems)
                {
                    boughtList.Add(item.Key.inventoryItem);
                } 
            
            shopItems.Clear();

            CalculateAfterListChange();
            // The order is placed from the open popup, so toggling closes it.
            TogglePopup();
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CargoSent", 3f, true, true, true);
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    void CalculateAfterListChange()
    {
        // The badge and order button show only while the cart holds at least one unit.
        var itemCount = GetListTotalCount();
        if (itemCount > 0)
        {
            indicatorObject.SetActive(true);
            listCount.text = itemCount.ToString();
            orderButton.gameObject.SetActive(true);
        }
        else
        {
            orderButton.gameObject.SetActive(false);
            indicatorObject.SetActive(false);
        }

        // For example, two rows priced 4 with count 3 and 1.5 with count 2 give "15 $".
        totalPrice.text = GetListTotalPriceAmount() + " $";

        if (_shopListType == CargoType.WarehouseItem)
        {
            _warehouseVolume = 0;
            foreach (var item in shopItems)
            {
                // Per row: unit volume × amount × count. For example, 0.5 × 10 × 3 adds 15.
                _warehouseVolume += (item.Key.inventoryItem.warehouseVolume * item.Key.inventoryItem._shopItemData.amount) * item.Value;
            }

            // For example, occupancy 12.345, cart 15 and capacity 100 show "12.35(15)/100".
            storageCapacity.text = warehouseController.GetOccupancy().ToString("F2") + "(" + _warehouseVolume + ")/" + warehouseController.GetCapacity();
        }
    }

    int GetListTotalCount()
    {
        var total = 0;
        foreach (var item in shopItems)
        {
            total += item.Value;
        }

        return total;
    }

    float GetListTotalPriceAmount()
    {
        float total = 0;
        foreach (var item in shopItems)
        {
            total += item.Key.inventoryItem._shopItemData.GetPrice() * item.Value;
        }

        return total;
    }

    /// <summary>
    /// Linear search by identifierName. It returns the matching row, or null when the item is not
    /// in the cart.
    /// </summary>
    ShopItem IsContainingShopItem(ShopItemData shopItemData)
    {
        foreach (var item in shopItems)
        {
            if (item.Key.inventoryItem.identifierName == shopItemData.inventoryItem.identifierName)
            {
                return item.Key;
            }
        }

        return null;
    }

    void UpdateShopingListCount()
    {
        var total = 0;
        foreach (var item in shopItems)
        {
            total += item.Value;
        }
        listCount.text = total.ToString();
    }

    private void OnEnable()
    {
        // Totals and labels are refreshed whenever the list object becomes active.
        CalculateAfterListChange();
    }
}
