/*
 * Builds and refreshes the decoration shop. Initialize sorts the item data by price, creates one
 * UI item per entry inside the tab frame for its category, links each item to the shopping list,
 * and subscribes to achievement unlocks so every item refreshes its requirements. Each time the
 * tab is shown, OnEnable closes all frames, selects the first button, opens Chairs, refreshes
 * prices and hides the list popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DecorationTabController : MonoBehaviour
{
    private List<ShopUIItem> shopUIItems = new List<ShopUIItem>();

    public ShopList shopList;
    
    public ButtonSelectionGroup selectionGroup;
    public TabFrame[] tabFrames;


    public ShopItemData[] shopItemDatas;
    public GameObject uiItemPrefab;

    public void Initialize()
    {
        // OrderBy is stable and ascending, so each tab lists items cheapest first, and items with
        // equal prices keep their array order.
        shopItemDatas = shopItemDatas.OrderBy(x => x.price).ToArray();
        
        foreach (ShopItemData itemData in shopItemDatas)
        {
            // Every item's decorationTabType needs a matching frame in tabFrames, because the
            // result is used without a null check.
            TabFrame cat = GetCategoryTab(itemData.decorationTabType);

            GameObject clone = Instantiate(uiItemPrefab, cat.tabContentBox);
            ShopUIItem shopUIItem = clone.GetComponent<ShopUIItem>();
            shopUIItems.Add(shopUIItem);
            
            shopUIItem.Initialize(itemData, shopList.AddToShoppingList);
        }
        shopList.Initialize(MainSystemController.MainController.warehouseController, CargoType.GameObject);
        
        // A second call to Initialize would add a second set of UI items and a second
        // subscription.
        MainSystemController.MainController.achievementController.OnAchievementUnlock += UpdateItemRequirements;
    }

    public void CloseAllTabs()
    {
        foreach (TabFrame tabFrame in tabFrames)
        {
            tabFrame.gameObject.SetActive(false);
        }
    }

    public void UpdateItemRequirements()
    {
        foreach (ShopUIItem item in shopUIItems)
        {
            item.UpdateRequirements();
        }
    }

    TabFrame GetCategoryTab(DecorationTabType type)
    {
        foreach (TabFrame tabFrame in tabFrames)
        {
            if (tabFrame.decorationTabType == type)
            {
                return tabFrame;
            }
        }

        return null;
    }

    private void OnEnable()
    {
        CloseAllTabs();
        // buttonGroup needs at least one entry, and a Chairs frame must exist.
        selectionGroup.selectButton(selectionGroup.buttonGroup[0]);
        GetCategoryTab(DecorationTabType.Chairs).gameObject.SetActive(true);
        UpdatePrices();
        shopList.DisablePopup();
    }

    private void UpdatePrices()
    {
        foreach (ShopUIItem item in shopUIItems)
        {
            item.UpdatePrice();
        }
    }

    private void OnDestroy()
    {
        MainSystemController.MainController.achievementController.OnAchievementUnlock -= UpdateItemRequirements;
    }
}
