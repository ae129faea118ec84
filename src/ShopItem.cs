/*
 * One row in the shopping list. Initialize stores the inventory item and three callbacks, sets the
 * icon and a localized title from the "Items" table, and shows an amount of 1 with the unit price.
 * Each button invokes its callback with the item, skipping a null callback, and then plays a
 * click; SetAmount shows the count and the total price.
 */
using TorviRa;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using TMPro;

using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class ShopItem : MonoBehaviour
{
    public Image icon;
    public TMP_Text title;
    public TMP_Text amount;
    public TMP_Text price;


    public ShopButtonAction RemoveAction;
    public ShopButtonAction IncreaseAction;
    public ShopButtonAction DecreaseAction;
    


    public InventoryItem inventoryItem;

    public void Initialize(InventoryItem inventoryItem, ShopButtonAction RemoveAction, ShopButtonAction IncreaseAction, ShopButtonAction DecreaseAction)
    {
        this.inventoryItem = inventoryItem;
        this.RemoveAction = RemoveAction;
        this.IncreaseAction = IncreaseAction;
        this.DecreaseAction = DecreaseAction;



        icon.sprite = inventoryItem.itemImage;

        string localizationKey = inventoryItem._shopItemData.inventoryItem.getName();
        AsyncOperationHandle <string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", localizationKey);
        if (nameOp.IsDone)
        {
            title.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += (AsyncOperationHandle<string> o) =>
            {
                title.text = nameOp.Result;
            };
        }
        
        amount.text = "1";
        // GetPrice may already include a discount, so this is the unit price the buyer pays.
        price.text = "$ "+inventoryItem._shopItemData.GetPrice();
    }

    public void DecreaseButtonFunction()
    {
        DecreaseAction?.Invoke(inventoryItem);
        // _SoundSystem must be set when these buttons are pressed, since it is called without a
        // null check, and the click plays even when the action is null.
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
    }
    
    public void IncreaseButtonFunction()
    {
        IncreaseAction?.Invoke(inventoryItem);
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
    }
    
    public void RemoveButtonFunction()
    {
        RemoveAction?.Invoke(inventoryItem);
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
    }

    public void SetAmount(int amountInt)
    {
        amount.text = amountInt.ToString();
        // With GetPrice returning 2.5 and amountInt 4, this shows "$ 10".
        price.text = "$ " + (inventoryItem._shopItemData.GetPrice() * amountInt);
    }

    public void RemoveShopItem()
    {
        Destroy(gameObject);
    }
    
}
