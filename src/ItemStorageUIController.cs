/*
 * Shows one UI row per warehouse stock entry for a given storage, sends each row's button to that
 * storage's FillSlots, and then refreshes the rows' amounts.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class ItemStorageUIController : MonoBehaviour
{

    public List<ItemStorageUIItem> UIItems;
    
    private ItemStorage _itemStorage;

    public void OpenStorageUI(ItemStorage itemStorage, List<WarehouseItem> itemList)
    {
        _itemStorage = itemStorage;
        // Every row is hidden first, so rows beyond the new list stay hidden.
        DisableStoreUIs();
        for (int i = 0; i < itemList.Count; i++)
        {
            // Rows are pooled: when there are more entries than rows, UIItems[0] is cloned under
            // the same parent, so the list must hold at least one row.
            if (UIItems.Count <= i)
            {
                GameObject go = Instantiate(UIItems[0].gameObject, UIItems[0].transform.parent);
                UIItems.Add(go.GetComponent<ItemStorageUIItem>());
            }
            
            UIItems[i].SetUI(itemList[i], AddItems);
        }

        MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().OpenShelf();
    }

    public void CloseStorageUI()
    {
        DisableStoreUIs();
        MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().CloseShelf();
    }

    private void DisableStoreUIs()
    {
        foreach (ItemStorageUIItem i in UIItems)
        {
            i.gameObject.SetActive(false);
        }
    }

    public void AddItems(WarehouseItem warehouseItem)
    {
        _itemStorage.FillSlots(warehouseItem);
        UpdateUIObjects();
    }

    private void UpdateUIObjects()
    {
        foreach (ItemStorageUIItem i in UIItems)
        {
            // Only rows shown for the current list are refreshed.
            if (i.gameObject.activeInHierarchy)
            {
                i.UpdateObject();
            }
        }
    }
}
