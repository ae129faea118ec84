/*
 * Fills one inventory row from an itemSet: the localized name, the amount, a resale label at half
 * the shop price, the icon, and the use and sell callbacks. The name lookup may finish later, so
 * the title can be set after this call returns. The row subscribes updateUI to the set's
 * AmountUpdate so the amount text follows the set. UseItem and SellItem pass the stored item to
 * callbacks that only setItemProperties assigns, so it must run first.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class InventoryUIItem : MonoBehaviour
{
    public int itemID;
    public TMP_Text itemTitle;
    public TMP_Text itemDesc;
    public TMP_Text itemAmount;
    public TMP_Text itemResalePrice;
    public Image itemIconSlot;
    public InventoryItem correspondingItem;

    [Header("Hover Setup")]
    public HoverItem hoverItem;

    private bool isSelectable;
    private int amount;
    private System.Action<InventoryItem> useFunction;
    private System.Action<InventoryItem> sellFunction;

    public void setItemProperties(itemSet _item, HoverItem _hoverItem, System.Action<InventoryItem> _useFunc, System.Action<InventoryItem> _sellFunc, bool hideAmounts = false)
    {
        // The item's getName result is the key in the "Items" string table.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", _item.Item.getName());

        // If the string is already available, set it immediately
        if (nameOp.IsDone)
        {
            itemTitle.text = nameOp.Result;
        }
        else // Otherwise wait for it
        {
            nameOp.Completed += (o) => itemTitle.text = nameOp.Result;
        }

        itemAmount.text = "X" + _item.amount;
        // For example, a shop price of 15 gives the label "($7.5)".
        itemResalePrice.text = "($" + (_item.Item._shopItemData.price / 2f) + ")";

        if (hideAmounts)
        {
            // The parent of the amount text is hidden, and the amount field keeps its earlier
            // value, which is 0 on a fresh row.
            itemAmount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            amount = _item.amount;
        }
        itemIconSlot.sprite = _item.Item.itemImage;
        hoverItem = _hoverItem;
        correspondingItem = _item.Item;
        useFunction = _useFunc;
        sellFunction = _sellFunc;
        // From here on, each AmountUpdate on this set rewrites the amount text through updateUI.
        _item.AmountUpdate += updateUI;
    }

    public int getAmount()
    {
        return amount;
    }

    public void UseItem()
    {
        useFunction(correspondingItem);
    }

    public void SellItem()
    {
        sellFunction(correspondingItem);
    }

    public void SetAmountText(int _amount)
    {
        amount = _amount;
        // This writes a bare number with no "X" prefix, unlike setItemProperties and updateUI.
        itemAmount.text = _amount.ToString();
    }

    public void setButtonColorSet(Color32 normalColor, Color32 highlightColor, Color32 pressedColor, Color32 selectedColor)
    {
        // ColorBlock is a struct, so the edited copy must be assigned back to button.colors to
        // take effect.
        var button = GetComponent<Button>();

        // 2. Get the current color block
        ColorBlock colors = button.colors;

        // 3. Modify the desired property
        colors.normalColor = normalColor;      // Change color for normal state

        colors.highlightedColor = highlightColor; // Optional: Change color when hovered
        colors.pressedColor = pressedColor;
        colors.selectedColor = selectedColor;
        // 4. Apply the changes back to the button
        button.colors = colors;
    }

    public void setAmountText(int _amount)
    {
        // An amount of 0 hides the whole row and any other value shows it. The amount field is not
        // changed here.
        itemAmount.text = " x " + _amount.ToString();

        if (_amount == 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    public void setAmountTextColor(Color32 _color)
    {
        itemAmount.color = _color;
    }

    public void updateUI(itemSet item)
    {
        itemAmount.text = "X" + item.amount;
    }

    public void selectItem(bool _status)
    {
      
    }

    public void deselectItem()
    {
        
    }

    public void activateHover()
    {
      
    }

    public void deactivateHover()
    {
        
    }
}
