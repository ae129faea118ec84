/*
 * Slot on the milk wand that takes the player's held container, one at a time and only of the
 * listed container types. It passes the container to the MachineMilkWand on the same machine in
 * steam or froth mode. When the container leaves, removeFromStackList clears the machine's
 * matching cup reference.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MilkWandSlot : InteractableItem
{
    [Space]
    [Header("Slot Properties")]
    public               SlotType         type;
    public               List<Container.ContainerType> slotTypes;
    public MachineFunction machine;


    /// <summary>
    /// Output slots clear targetCup and any other type clears inputCup, so the machine stops acting
    /// on a container that was removed.
    /// </summary>
    public override void removeFromStackList(InteractableItem _itemRemove)
    {
        if (type == SlotType.output)
        {
            machine.targetCup = null;
        }
        else
        {
            machine.inputCup = null;
        }

        _stackedItemObjects.Remove(_itemRemove);
    }


    /// <summary>
    /// A plain interaction always takes the steam path; PutForFroth is the separate entry point for
    /// froth.
    /// </summary>
    public override void interactObject()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.GetPickedItem();

        if (pickedItem && pickedItem.GetComponent<Container>() && slotTypes.Contains(pickedItem.GetComponent<Container>()._containerType) && _stackedItemObjects.Count < 1)
        {
           PutForMilk(); 
        }
    }

    public void PutForFroth()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.GetPickedItem();

        // Same checks as interactObject: a held Container of an allowed type and an empty slot.
        if (pickedItem && pickedItem.GetComponent<Container>() && slotTypes.Contains(pickedItem.GetComponent<Container>()._containerType) && _stackedItemObjects.Count < 1)
        {
            pickedItem.GetComponent<BoxCollider>().enabled = true;
            // Saves and restores localScale around the unparenting, so the cup keeps its previous
            // local scale value.
            Vector3 scale = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(null);
            pickedItem.transform.localScale = scale;
            pickedItem.setStackParent(this);
            MainSystemController.MainController.pickupManager.ResetPickItem();
            // The machine must carry a MachineMilkWand component.
            machine.GetComponent<MachineMilkWand>().Froth(pickedItem);
        }
    }

    /// <summary>
    /// Does the same as PutForFroth but sends the cup to Steam.
    /// </summary>
    public void PutForMilk()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.GetPickedItem();

        if (pickedItem && pickedItem.GetComponent<Container>() && slotTypes.Contains(pickedItem.GetComponent<Container>()._containerType) && _stackedItemObjects.Count < 1)
        {
            pickedItem.GetComponent<BoxCollider>().enabled = true;
            Vector3 scale = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(null);
            pickedItem.transform.localScale = scale;
            pickedItem.setStackParent(this);
            MainSystemController.MainController.pickupManager.ResetPickItem();
            machine.GetComponent<MachineMilkWand>().Steam(pickedItem);
        }
    }
}
