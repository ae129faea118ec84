/*
 * Interacting picks up this cargo object, but only while the player holds nothing else.
 */
using Photon.Pun;
using UnityEngine;

public class CargoObject : InteractableItem
{

    public override void interactObject()
    {
        {
            PickupManager pickupManager=MainSystemController.MainController.pickupManager;
            if (pickupManager.GetPickedItem() == null)
            {
                pickupManager.PickupItem(this);
            }
        }
    }
}
