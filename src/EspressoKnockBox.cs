/*
 * A knock box that empties a held espresso spout container into its own Container. Interaction
 * goes ahead only when the player holds an item whose Container is one of the spout types. An
 * empty spout shows a message instead. If the box is not full, the first fill's item and amount
 * are added at 25 degrees and the spout is emptied.
 */
using UnityEngine;
using Photon.Pun;

public class EspressoKnockBox : InteractableItem
{
    /// <summary>
    /// The box's own storage. Inside interactObject a local of the same name holds the spout, so
    /// this.container is used to reach this field.
    /// </summary>
    public Container container;
    

    private PickupManager pickupManager;
    void Start()
    {
        pickupManager = MainSystemController.MainController.pickupManager;
    }
    public override void interactObject()
    {
        InteractableItem heldItem = pickupManager.GetPickedItem();
        if (heldItem == null)
        {
            return;
        }
        if(heldItem == false && heldItem._type != interactableType.container)
        {
            return;
        }
        Container container = heldItem.GetComponent<Container>();
        // Items without a Container component stop here.
        if (container == false)
        {
            return;
        }
        // Only the three spout types are accepted.
        if (container._containerType != Container.ContainerType.Spout &&
            container._containerType != Container.ContainerType.Spout1Shot &&
            container._containerType != Container.ContainerType.Spout2Shot)
        {
            return;
        }
        if (heldItem.GetComponent<Container>().fillList.Count == 0)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 1f, false, false, false, false, "");
            return;
        }
        // The box's IsCupFull is given the spout's total amount, and the transfer happens only
        // when it returns false.
        if (!this.container.IsCupFull(heldItem.GetComponent<Container>().GetCupTotalAmount()))
        {

            if (heldItem.GetComponent<Container>().fillList.Count < 0)
            {
                return;
            }
            // Only the first fill is copied, with its temperature replaced by 25, before the spout
            // is emptied.
            CupFill firstFill = heldItem.GetComponent<Container>().fillList[0];
            this.container.AddFill(new CupFill(firstFill.GetFillInventoryItem(), firstFill.GetFillAmount(), 25f));
            heldItem.GetComponent<Container>().EmptyContainer();
            MainSystemController.MainController._animationController._Controller.playCustomAudioClip(placeSound, 0.5f);
            CustomEventSystem.TriggerCustomEvent("knock_box_use");
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ItEmptied", 1f, false, false, false, false, "");
        }
        else
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1f);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false, true, false, false, "");
        }

    }
}
