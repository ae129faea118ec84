/*
 * Shows one warehouse item's icon, localized name and amount, and listens to the item's count
 * changes to keep the amount current. When the count reaches zero, the row tells its controller,
 * stops listening and destroys itself.
 */
using TorviRa;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class StockUIItem : MonoBehaviour
{
    public Image icon;
    public TMPro.TMP_Text nameText;
    public TMPro.TMP_Text countText;

    StockUIController _controller;
    WarehouseItem _warehouseItem;

    public void Initialize(WarehouseItem warehouseItem, StockUIController controller)
    {
        icon.sprite = warehouseItem.item.itemImage;
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", warehouseItem.item.getName());
        if (nameOp.IsDone)
        {
            nameText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                nameText.text = nameOp.Result;
            };
        }

        countText.text = warehouseItem.Amount.ToString();
        _warehouseItem = warehouseItem;
        _warehouseItem.OnItemCountChanged += UpdateCount;
        _controller = controller;
    }

    public void UpdateCount(int count)
    {
        countText.text = count.ToString();
        if (count <= 0)
        {
            _controller.RemoveFromList(this);
            // Unsubscribing before Destroy stops later count changes of the same item from calling
            // into a destroyed row.
            _warehouseItem.OnItemCountChanged -= UpdateCount;

            Destroy(gameObject);
        }
    }
}
