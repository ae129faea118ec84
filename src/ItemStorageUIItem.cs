/*
 * Displays one warehouse entry's icon, localized name and amount, and on a button press passes a
 * new entry with the chosen amount to the callback it was given.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class ItemStorageUIItem : MonoBehaviour
{
    public Image icon;

    public TMP_Text amountText;

    public TMP_Text itemText;

    private WarehouseItem _assignedItem;
    
    private Action<WarehouseItem> buttonAction;

    public void SetUI(WarehouseItem itm, Action<WarehouseItem> buttonAction)
    {
        this.buttonAction = buttonAction;
        _assignedItem = itm;
        gameObject.SetActive(true);
        icon.sprite = itm.item.itemImage;
        
        // The name lookup may finish later; in that case the text is set in the Completed handler.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items",itm.item.getName());
        if (nameOp.IsDone)
        {
            itemText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                itemText.text = nameOp.Result;
            };
        }

        amountText.text = ":"+ itm.Amount + "X";
    }

    public void ButtonAction(int amount)
    {
        // A fresh WarehouseItem is passed because FillSlots may lower its Amount, which would
        // otherwise change the stock entry itself.
        buttonAction(new WarehouseItem(_assignedItem.item,amount));
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PlaceItem", 1f);
    }

    public void UpdateObject()
    {
        if (_assignedItem != null)
        {
            // The entry is fetched again from the warehouse; null means the stock ran out, and the
            // row hides.
            _assignedItem = MainSystemController.MainController.warehouseController.GetItem(_assignedItem.item);
            if (_assignedItem == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                amountText.text = ":" + _assignedItem.Amount + "X";
            }
        }
    }

    private void OnDisable()
    {
        // Hiding the row clears its entry, so UpdateObject does nothing for it afterwards.
        _assignedItem = null;
        buttonAction = null;
    }
}
