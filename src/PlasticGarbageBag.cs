/*
 * A dirt item that the player's garbage container cannot collect, so it must be picked up by hand.
 * When destroyed, it detaches from the interaction target, its stack and the cleaning controller's
 * dirt list before the object is removed.
 */
using UnityEngine;

public class PlasticGarbageBag : DirtItem
{
    void Start()
    {
        canPickableByPlayerGarbageContainer = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void pickUpItem()
    {
        // Recorded as current trash even when the pickup below is refused.
        MainSystemController.MainController.pickupManager.currentTrash = this.gameObject;

        if (canPickedUp)
        {
            MainSystemController.MainController.pickupManager.PickupItem(this);
            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }

    public override void destroyRoomObject()
    {
        // Cleared before Destroy so the controller is not left pointing at a destroyed object.
        if (MainSystemController.MainController._animationController.Interactable_Object == this)
        {
            MainSystemController.MainController._animationController.Interactable_Object = null;
        }
        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }
        MainSystemController.MainController.cleaningController.RemoveFromDirtList(this);
        Destroy(this.gameObject);
    }
}
