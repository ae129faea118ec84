/*
 * Builds the supply tabs the same way as the shop tabs. ShopItemData entries of type supply are
 * sorted by price ascending, and each gets a SupplyUIItem in the tab matching its supplyTabType,
 * wired to add to shopList. Here shopList is set up as a WarehouseItem list, so its cart also
 * tracks warehouse volume. Achievement unlocks refresh the cards' requirements until OnDestroy
 * unsubscribes. Each enable reopens the first button and the coffee tab, refreshes prices and
 * hides the cart popup.
 */
using System.Collections.Generic;
using System.Linq;
using TorviRa;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SupplyTabController : MonoBehaviour
{
    public ShopList shopList;
    List<SupplyUIItem> supplyUIItems = new List<SupplyUIItem>();
    public ButtonSelectionGroup selectionGroup;
    public TabFrame[] tabFrames;
    public ShopItemData[] supplyItemDatas;
    public GameObject uiItemPrefab;

    public void Initialize()
    {
        // OrderBy is stable, so items with equal prices keep their configured order.
        supplyItemDatas = supplyItemDatas.OrderBy(x => x.price).ToArray();

        foreach (var supply in supplyItemDatas)
        {
            if (supply.shopItemType == ShopItemType.supply)
            {
                var uiItem = Instantiate(uiItemPrefab, GetCategoryTab(supply.supplyTabType).tabContentBox).GetComponent<SupplyUIItem>();
                supplyUIItems.Add(uiItem);
                uiItem.Initialize(supply, shopList.AddToShoppingList);
            }
        }
        shopList.Initialize(MainSystemController.MainController.warehouseController, CargoType.WarehouseItem);
        MainSystemController.MainController.achievementController.OnAchievementUnlock += UpdateItemRequirements;
    }

    public void CloseAllTabs()
    {
        foreach (var tab in tabFrames)
        {
            tab.gameObject.SetActive(false);
        }
    }

    public void UpdateItemRequirements()
    {
        foreach (var item in supplyUIItems)
        {
            item.UpdateRequirements();
        }
    }

    /// <summary>
    /// Returns the first tab whose supplyCategory matches, or null when none does.
    /// </summary>
    TabFrame GetCategoryTab(SupplyTabType type)
    {
        foreach (var tab in tabFrames)
        {
            if (tab.supplyCategory == type)
            {
                return tab;
            }
        }

        return null;
    }
    private void OnEnable()
    {
        CloseAllTabs();
        selectionGroup.selectButton(selectionGroup.buttonGroup[0]);
        GetCategoryTab(SupplyTabType.coffee).gameObject.SetActive(true);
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
        // Without this, the achievement controller would keep calling into a destroyed tab.
        MainSystemController.MainController.achievementController.OnAchievementUnlock -= UpdateItemRequirements;
    }
}
