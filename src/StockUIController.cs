/*
 * Lists the warehouse stock. Initialize makes one StockUIItem row per item, and a new row is added
 * whenever the warehouse reports an added item. A volume label is refreshed through the
 * warehouse's UI update event. Rows remove themselves when their count drops to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class StockUIController : MonoBehaviour
{
    public GameObject stockUIPrefab;
    public Transform stockListParent;
    public TMPro.TMP_Text volumeText;
    List<StockUIItem> uiItems = new List<StockUIItem>();

    WarehouseController _controller;
    public void Initialize()
    {
        _controller = MainSystemController.MainController.warehouseController;
        foreach (var item in _controller.itemList)
        {
            var obj = Instantiate(stockUIPrefab, stockListParent).GetComponent<StockUIItem>();
            obj.Initialize(item, this);
        }

        // This text is overwritten right away by the WarehouseUpdated call below.
        volumeText.text = _controller.GetOccupancy().ToString("F0") + "/" + _controller.GetCapacity();
        _controller.OnItemAdded += AddNewToList;
        _controller.uiUpdateEvent.AddListener(WarehouseUpdated) ;
        WarehouseUpdated();
    }

    public void AddNewToList(WarehouseItem item)
    {
        var obj = Instantiate(stockUIPrefab, stockListParent).GetComponent<StockUIItem>();
        obj.Initialize(item, this);
    }

    public void RemoveFromList(StockUIItem item)
    {
        if (uiItems.Contains(item))
        {
            uiItems.Remove(item);
        }
    }

    public void WarehouseUpdated()
    {
        // For example, occupancy 40, reserved 15 and capacity 100 show "40(15)/100".
        volumeText.text = _controller.GetOccupancy() +"(" + _controller.reservedCapacity + ")" +"/" + _controller.GetCapacity();
    }
}
