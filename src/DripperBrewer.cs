/*
 * Lets the player place a held coffee filter onto the dripper. interactObject screens the item the
 * pickup manager is holding, and PutItemToSlot animates it to the pos anchor, parents it to the
 * dripper and clears the player's hand.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DripperBrewer : InteractableItem
{
    public Transform pos;
    public override void interactObject()
    {
        InteractableItem tmpItem = MainSystemController.MainController.pickupManager.pickedItem;
        if (!tmpItem)
            return;

        // Only container-type items with a Container component pass; anything else is ignored
        // without a message.
        if (tmpItem._type != interactableType.container)
            return;

        Container tmpCont = tmpItem.GetComponent<Container>();
        if (tmpCont == null)
            return;

        //try get the item, if is cupfilter, place it on dripper
        if(tmpCont._containerType == Container.ContainerType.CoffeeFilter && _stackedItemObjects.Count == 0)
        {
            // This runs only when the dripper is empty, so at most one filter sits on it through
            // this path.
            PutItemToSlot(tmpItem);
        }
    }

    public override void addToStackList(InteractableItem _itemAdd)
    {
        _stackedItemObjects.Add(_itemAdd);
    }      

    void PutItemToSlot(InteractableItem tmpItem)
    {
        if(tmpItem && _stackedItemObjects.Count < maxStackCount)
        {            
            // Put the object in the slot
            tmpItem.GetComponent<BoxCollider>().enabled = true;
            tmpItem.transform.parent = null;
            // Stops a pending placement tween so it cannot conflict with the move below.
            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
            // DOMove works in world space, so reparenting the item right after does not change
            // where it lands. The duration is two thirds of the pick animation time, so 0.3 s
            // gives 0.2 s.
            var t = tmpItem.transform.DOMove(pos.position, MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
                .OnComplete(() => MainSystemController.MainController._animationController._Controller.playCustomAudioClip(tmpItem.placeSound, 0.5f));
            // Rotation snaps immediately while the position eases.
            tmpItem.transform.rotation = pos.rotation;

            // Stack the slot
            tmpItem.setStackParent(this);
            tmpItem.transform.parent = transform;

            // Reset the picked item
            MainSystemController.MainController.pickupManager.GetPickedItem().gameObject.SetActive(true);
            // Clears the pickup manager's hold after the item is reparented, which frees the
            // player's hand.
            MainSystemController.MainController.pickupManager.ResetPickItem();
        }
    }
}
