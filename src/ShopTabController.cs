/*
 * Fills the shop tabs with one ShopUIItem per ShopItemData of type shop, sorted by price
 * ascending. Each card goes into the TabFrame whose shopTabType matches and adds its item to
 * shopList. Initialize also sets shopList up as a GameObject cargo list and subscribes to
 * achievement unlocks so locked cards refresh; OnDestroy removes that subscription. Each enable
 * resets the view to the first button and the espresso machine tab, refreshes prices and hides the
 * cart popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopTabController : MonoBehaviour
{
    public ShopList shopList;
    List<ShopUIItem> supplyUIItems = new List<ShopUIItem>();
    public ButtonSelectionGroup selectionGroup;
    public TabFrame[] tabFrames;
    public ShopItemData[] shopItemDatas;
    public GameObject uiItemPrefab;

    public void Initialize()
    {
        shopItemDatas = shopItemDatas.OrderBy(x => x.price).ToArray();

        foreach (var supply in shopItemDatas)
        {
            if (supply.shopItemType == ShopItemType.shop)
            {
                var uiItem = Instantiate(uiItemPrefab, GetCategoryTab(supply.shopTabType).tabContentBox).GetComponent<ShopUIItem>();
                supplyUIItems.Add(uiItem);
                uiItem.Initialize(supply, shopList.AddToShoppingList);
            }
        }

        shopList.Initialize(MainSystemController.MainController.warehouseController, CargoType.GameObject);
        MainSystemController.MainController.achievementController.OnAchievementUnlock += UpdateItemRequirements;
    }

    public void UpdateItemRequirements()
    {
        foreach (var item in supplyUIItems)
        {
            item.UpdateRequirements();
        }
    }
    public void CloseAllTabs()
    {
        foreach (var tab in tabFrames)
        {
            tab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first tab with the given category, or null when none matches.
    /// </summary>
    TabFrame GetCategoryTab(ShopTabType type)
    {
        foreach (var tab in tabFrames)
        {
            if (tab.shopTabType == type)
            {
                return tab;
            }
        }

        return null;
    }
    private void OnEnable()
    {
        CloseAllTabs();
        // The selection is reset so that it matches the tab opened on the next line.
        selectionGroup.selectButton(selectionGroup.buttonGroup[0]);
        GetCategoryTab(ShopTabType.EspressoMachines).gameObject.SetActive(true);
        UpdatePrices();
        shopList.DisablePopup();
    }

    void UpdatePrices()
    {
        foreach (var item in supplyUIItems)
        {
            item.UpdatePrice();
        }
    }

    private void OnDestroy()
    {
        MainSystemController.MainController.achievementController.OnAchievementUnlock -= UpdateItemRequirements;
    }
}
