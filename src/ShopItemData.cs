/*
 * Asset describing a shop entry: its type, tab placements, base price, amount, inventory item and
 * triggered achievement events. GetPrice returns the base price for non-discountable items and
 * otherwise the value from CalculateDiscountedPrice.
 */
using System.Collections.Generic;
using AchievementSystem;


using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "NewShopItem", menuName = "BraraTra/ShopData/ShopItem")]
public class ShopItemData : ScriptableObject
{
    [Header("Shop Data")] 
    public ShopItemType shopItemType;
    public SupplyTabType supplyTabType;
    public ShopTabType shopTabType;
    public DecorationTabType decorationTabType;
    public float price;
    public int amount;
    
    
    public InventoryItem inventoryItem;

    public List<AchievementEvent> TriggeredEvents;


    /// <summary>
    /// Defaults to true, so a new asset goes through CalculateDiscountedPrice unless this is
    /// cleared.
    /// </summary>
    public bool isDiscountable = true;
    public float GetPrice()
    {
        if (!isDiscountable) return price;
        return TorviRa.Economy.CalculateDiscountedPrice(price);
    }
}
