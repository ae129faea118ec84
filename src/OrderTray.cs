/*
 * Collects cups and snacks the player places on a tray into a DeliveredOrder, and hands that order
 * to the customer manager after each change. Placing goes through interactObject, which checks the
 * held item and that a player order exists. AddToTray then puts the item in the first empty slot,
 * reparents it, optionally animates it and records it; removing a stacked item undoes the record.
 * ResetTray, subscribed to the customer manager's OnOrderDelivered, destroys the placed objects.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OrderTray : InteractableItem //OrderTray
{
    /// <summary>
    /// Created lazily on the first placed item and reused afterwards; ResetTray clears the slots
    /// but not this object.
    /// </summary>
    DeliveredOrder deliveredOrders;
    public TriggerButton triggerButton; //Order Trigger Button
    public ItemStorageSlot[] itemSlots; //ItemSlots

    private void Start()
    {
        //When An Order Is Delivered, Order Tray Should Be Reset
        MainSystemController.MainController.customerManager.OnOrderDelivered += ResetTray;
    }

    //Deregister order event when it is not used anymore.
    private void OnDisable()
    {
        MainSystemController.MainController.customerManager.OnOrderDelivered -= ResetTray;
    }

    //On Player Interact
    public override void interactObject()
    {
        var pickedObject = MainSystemController.MainController.pickupManager.GetPickedItem();
        // Anything held that is not a cup or a snack is rejected; empty hands do nothing.
        if (pickedObject != null && pickedObject._type != interactableType.cup && pickedObject._type != interactableType.Snack)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "item_not_suitable", 5f);
            return;
        }
        if (pickedObject != null && (pickedObject._type == interactableType.cup || pickedObject._type == interactableType.Snack) && MainSystemController.MainController.customerManager.HasActivePlayerOrder() == false)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "there_is_no_order", 1f, false, true);
            return;
        }
        if (pickedObject != null && (pickedObject._type == interactableType.cup || pickedObject._type == interactableType.Snack))
        {
            AddToTray(pickedObject, true);
        }

    }

    public void AddToTray(InteractableItem interactableItem, bool withAnimation = false)
    {
        // Accepts snacks or any item with a Container component, so other callers can add
        // containers whose type is not cup.
        if(interactableItem._type == interactableType.Snack || interactableItem.GetComponent<Container>())
        {
            var emptySlot = GetEmptySlot();
            // GetEmptySlot has already shown the tray-full message when it returns null.
            if (emptySlot)
            {
                MainSystemController.MainController.pickupManager.ResetPickItem();
                emptySlot.SetItemToSlot(interactableItem);

                // SetParent with worldPositionStays changes localScale to keep the world size;
                // restoring the saved value keeps the item's own local scale under the tray.
                var tempScale = interactableItem.transform.localScale;
                interactableItem.transform.SetParent(transform, true);
                interactableItem.transform.localScale = tempScale;

                if (withAnimation)
                {
                    // Kills the pickup manager's running tweens so they do not fight the new move
                    // and rotate tweens stored in the same fields.
                    MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
                    MainSystemController.MainController.pickupManager.itemPickTween.Kill();
                    MainSystemController.MainController.pickupManager.itemPickRotateTween.Kill();

                    MainSystemController.MainController.pickupManager.itemPlaceTween = interactableItem.transform.DOMove(
                        emptySlot.transform.position,
                        (MainSystemController.MainController.pickupManager.itemPickAnimTime) / 2.5f);

                    MainSystemController.MainController.pickupManager.itemPickRotateTween = interactableItem.transform.DOLocalRotate(
                        Vector3.zero,
                        (MainSystemController.MainController.pickupManager.itemPickAnimTime) / 2.5f);

                    // A dummy tween of the same length on EmptyTweenObject plays the place sound
                    // when the item lands; for example, an itemPickAnimTime of 1 gives 0.4
                    // seconds.
                    MainSystemController.MainController.pickupManager.EmptyTweenObject.transform.DOMove(
                        Vector3.zero,
                        (MainSystemController.MainController.pickupManager.itemPickAnimTime) / 2.5f).OnComplete(() =>
                        {
                            MainSystemController.MainController._animationController._Controller.playCustomAudioClip(MainSystemController.MainController._SoundSystem.placeItemSound, 0.5f);
                        });
                }

                if (interactableItem.GetComponent<Container>())
                {
                    AddToOrder(interactableItem.GetComponent<Container>());
                    // A cup on the tray stops being temperature sensitive; removeFromStackList
                    // turns this back on.
                    interactableItem.GetComponent<Container>().isTempSensitive = false;
                }
                else if(interactableItem._type == interactableType.Snack)
                {
                    AddToOrder(interactableItem.correspodingItem);
                }
                interactableItem.setStackParent(this);

                // The customer manager receives the same DeliveredOrder instance each time.
                MainSystemController.MainController.customerManager.SetDeliveredOrder(deliveredOrders);

                CustomEventSystem.TriggerCustomEvent("order_tray_used");
            }
        }
    }

    void AddToOrder(InventoryItem item)
    {
        InstantiateOrder();
        deliveredOrders.AddToItemList(item);
    }

    void AddToOrder(Container container)
    {
        InstantiateOrder();
        deliveredOrders.AddToCoffeeList(container);
        container.CupLidStatus(true);
    }

    void InstantiateOrder()
    {
        if (deliveredOrders == null)
        {
            deliveredOrders = new DeliveredOrder();
        }
    }

    ItemStorageSlot GetEmptySlot()
    {
        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (itemSlots[i].IsEmpty())
            {
                return itemSlots[i];
            }
        }
        ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false, true);
        return null;
    }

    public bool IsTrayEmpty()
    {
        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (itemSlots[i].IsEmpty() == false)
            {
                return false;
            }
        }
        return true;
    }

    public DeliveredOrder GetDeliveredOrder()
    {
        return deliveredOrders;
    }

    //It Should Be Fired When An Order Is Delivered
    public void ResetTray()
    {
        foreach(var slot in itemSlots)
        {
            if(slot.settedObject)
            {
                slot.settedObject.destroyRoomObject();
                slot.settedObject = null;
            }
        }
    }

    /// <summary>
    /// Places items by index, skipping null entries and any beyond the slot count, so a list from
    /// GetFullList puts each item back in its former slot; the DeliveredOrder is not updated here.
    /// </summary>
    public void AddListToSlots(List<InteractableItem> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i] && itemSlots.Length > i)
            {
                itemSlots[i].SetItemToSlot(itemList[i]);
            }

        }
    }

    /// <summary>
    /// Returns one entry per slot, with null for empty slots, so slot positions are kept.
    /// </summary>
    public List<InteractableItem> GetFullList()
    {
        List<InteractableItem> returnList = new List<InteractableItem>();
        foreach (var s in itemSlots)
        {
            if (!s.IsEmpty())
            {
                returnList.Add(s.settedObject);
            }
            else
            {
                returnList.Add(null);
            }
        }
        return returnList;
    }

    /// <summary>
    /// Undoes AddToTray's bookkeeping: a cup's lid opens and its temperature sensitivity returns,
    /// or one unit of the snack's item is taken off. The updated order is then sent again.
    /// </summary>
    public override void removeFromStackList(InteractableItem _itemRemove)
    {
        _stackedItemObjects.Remove(_itemRemove);

        if (_itemRemove.GetComponent<Container>())
        {
            deliveredOrders.RemoveFromCoffeeList(_itemRemove.GetComponent<Container>());
            _itemRemove.GetComponent<Container>().CupLidStatus(false);
            _itemRemove.GetComponent<Container>().isTempSensitive = true;
        }
        else
        {
            deliveredOrders.RemoveFromItemList(_itemRemove.correspodingItem);
        }
        MainSystemController.MainController.customerManager.SetDeliveredOrder(deliveredOrders);

    }
}
