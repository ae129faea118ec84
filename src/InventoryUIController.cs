/*
 * Wraps the tab controller for building and updating inventory entries, and opens or closes the
 * inventory window. Opening sets the shared inventory-open flag, scales the window in, locks the
 * camera and movement and plays a sound. Closing clears the flag, hides the tabs, unlocks both and
 * plays a different sound.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InventoryUIController : MonoBehaviour
{
    public TabMenuController _tabController;
    public InventoryStatMenu _statMenu;

    public void addListItems(List<itemSet> _list, itemCategory _category, System.Action<InventoryItem> _useFunc, System.Action<InventoryItem> _sellFunc)
    {
        _tabController.alignTab(_list, _category, _useFunc,_sellFunc);
    }

    public void AddNewItem(itemSet item, System.Action<InventoryItem> _useFunc, System.Action<InventoryItem> _sellFunc)
    {
        _tabController.AddNewItem(item,_useFunc, _sellFunc);
    }

    public void UpdateItemCount(InventoryItem item, int itemCount)
    {
        // An entry for the item must already exist; a null result from the tab controller makes
        // this line throw.
        _tabController.GetItemFromCategory(item).setAmountText(itemCount);
    }


    public Tween inventoryTween;
    public GameObject InventoryMain;

    public void openInventory()
    {
        MainSystemController.MainController.utilityController.isInventoryOpen = true;
        _tabController.gameObject.SetActive(true);
        _tabController.openTab(1);

        // Killing the previous tween before resetting the scale to zero keeps two scale tweens
        // from running on the window at once. The window then grows to full size over 0.25
        // seconds.
        inventoryTween.Kill();
        MainSystemController.MainController._gameUIController._inventoryUIController.InventoryMain.transform.localScale = Vector3.zero;
        inventoryTween = MainSystemController.MainController._gameUIController._inventoryUIController.InventoryMain.transform.DOScale(1f, 0.25f);

        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
    }

    public void CloseInventory()
    {
        MainSystemController.MainController.utilityController.isInventoryOpen = false;
        _tabController.gameObject.SetActive(false);

        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1f);
    }
}
