/*
 * A machine's cup slot, input or output by its type, holding at most maxStackCount containers and
 * telling its MachineFunction which container sits there. Interacting places the item the player
 * holds. PutItemToSlot checks the item, points the machine's inputCup or targetCup at it, tweens
 * it to the place position, parents it there and disables the slot's own collider while the slot
 * is occupied. removeFromStackList undoes the link and re-enables the collider, and Initialize
 * connects the slot to its machine.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Realtime;
using Photon.Pun;
using DG.Tweening;
[RequireComponent(typeof(BoxCollider))]
public class MachineSlot : InteractableItem
{
    #region Variables
    [Space]
    [Header("Slot Properties")]
    public SlotType type;
    /// <summary>
    /// Accepted container types; an item whose container type is not listed is refused.
    /// </summary>
    public List<Container.ContainerType> slotTypes;
    public MachineFunction machine;
    public Transform objectPlacePosition;
    #endregion


    #region Override Methods
    public override void interactObject()
    {
        PutItemToSlot(MainSystemController.MainController.pickupManager.GetPickedItem());
    }

    /// <summary>
    /// Initializer method for MachineSlot.
    /// Can do the initialization from save.
    /// </summary>
    /// <param name="machine">parent machine</param>
    /// <param name="initializeFromSave">For initialize while in save state</param>
    public void Initialize(MachineFunction machine,bool initializeFromSave){

        this.machine = machine;

        // Without the save flag, items already in the list are re-parented under
        // objectPlacePosition with their local scale kept, linked back to this slot and handed to
        // the machine. If there are several, the last one processed ends up as the machine's cup.
        if(!initializeFromSave){
            if(_stackedItemObjects.Count > 0)
            {
                foreach (var item in _stackedItemObjects)
                {
                    Vector3 sc = item.transform.localScale;
                    item.transform.SetParent(objectPlacePosition, true);
                    item.transform.localScale = sc;
                    item.stackParent = this;

                    if (type == SlotType.output)
                    {
                         machine.targetCup = item.GetComponent<Container>();
                    }
                    else
                    {
                        machine.inputCup = item.GetComponent<Container>();
                        
                    }

                }
                if (GetComponent<BoxCollider>())
                {
                    GetComponent<BoxCollider>().enabled = false;
                }

            }
        }
        else{
            // On the save path, listed items are dropped from the list without being moved or
            // unlinked.
            _stackedItemObjects.Clear();
        }
    }

    /// <summary>
    /// Clears whichever machine cup this slot feeds, whatever item is removed, and re-enables the
    /// collider so the slot can be targeted again.
    /// </summary>
    public override void removeFromStackList(InteractableItem _itemRemove)
    {
        if (machine)
        {
            if (type == SlotType.output)
            {
                machine.targetCup = null;
            }
            else
            {
                machine.inputCup = null;
            }
        }

        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = true;
        }


        _stackedItemObjects.Remove(_itemRemove);
    }

    // Put item (cup) to Machine slot
    public void PutItemToSlot(InteractableItem tmpItem)
    {
       // Each refusal shows a translated toast and leaves everything unchanged.
       if(!tmpItem){
            ToastMessageSystem.SendInfoWithTranslation("UI Text","NeedItemOnSlot",5f,true);
            return;
        }
         
        if(!tmpItem.GetComponent<Container>()){

            ToastMessageSystem.SendInfoWithTranslation("UI Text","item_not_suitable",5f,true);
            return;
        }

        if(!slotTypes.Contains(tmpItem.GetComponent<Container>()._containerType)){

            ToastMessageSystem.SendInfoWithTranslation("UI Text","item_not_suitable",5f,true);
            return;
        }
        
       

        // A full slot ignores the item without a message; Reset sets the capacity to 1.
        if (_stackedItemObjects.Count < maxStackCount)
        {
            
            if (type == SlotType.output)
            {

                CustomEventSystem.TriggerCustomEvent("output_slot_used");

                machine.targetCup = tmpItem.GetComponent<Container>();
                
            }
            else
            {
               
               CustomEventSystem.TriggerCustomEvent("input_slot_used");

                machine.inputCup = tmpItem.GetComponent<Container>();
            }
            
            // The item's own BoxCollider is switched on here, so a placed item is expected to have
            // one.
            tmpItem.GetComponent<BoxCollider>().enabled = true;


            MainSystemController.MainController.pickupManager.MachineSlot = this;


             // Unparented in world-space mode so the move tween runs toward objectPlacePosition in
             // world space. The previous local scale is put back rather than the one Unity
             // computes to keep world size.
             Vector3 sc = tmpItem.transform.localScale;
             tmpItem.transform.SetParent(null, true);
             tmpItem.transform.localScale = sc;

            // Any running place, pick or pick-rotate tween is killed without completing, so none
            // of them can fight the new move.
            MainSystemController.MainController.pickupManager.itemPlaceTween?.Kill(false);
            MainSystemController.MainController.pickupManager.itemPickTween?.Kill(false);
            MainSystemController.MainController.pickupManager.itemPickRotateTween?.Kill(false);

             // The place tween lasts two thirds of itemPickAnimTime; for example, 0.3 s gives 0.2
             // s.
             MainSystemController.MainController.pickupManager.itemPlaceTween =
                 tmpItem.transform.DOMove(objectPlacePosition.position, MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f);

            if(tmpItem.placeSound != null){
                 // A dummy tween of the same length on EmptyTweenObject acts as a timer, so the
                 // place sound plays as the item arrives.
                 MainSystemController.MainController.pickupManager.EmptyTweenObject.transform.DOMove(Vector3.zero,MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f).OnComplete(()=>{
                     MainSystemController.MainController._animationController._Controller.playCustomAudioClip(tmpItem.placeSound,.5f);
                })
                ;
            }
            tmpItem.transform.rotation = objectPlacePosition.rotation;

            // This adds the item to _stackedItemObjects, which is what the capacity check counts.
            tmpItem.setStackParent(this);
           
            // If the player still holds an item, it is reactivated and the pickup manager's held
            // item is reset; when called from interactObject, that is the item just placed.
            if (MainSystemController.MainController.pickupManager.GetPickedItem())
            {
                MainSystemController.MainController.pickupManager.GetPickedItem().gameObject.SetActive(true);
                MainSystemController.MainController.pickupManager.ResetPickItem();
            }

            // Parented right after the tween starts; the tween moves the world position, so it
            // still ends at the place position.
            Vector3 _sc = tmpItem.transform.localScale;
            tmpItem.transform.SetParent(objectPlacePosition, true);
            tmpItem.transform.localScale = _sc;

            if (GetComponent<BoxCollider>())
            {
                GetComponent<BoxCollider>().enabled = false;
            }
            
           // One-time dosage tutorial, shown only after the main tutorial is complete, more than
           // 25 seconds into play and while the DosageTutorial_ flag is 0. Setting the flag to 1
           // stops it from repeating.
           if(MainSystemController.MainController.cafeController.isTutorialCompleted && PlayerPrefs.GetInt("DosageTutorial_") == 0 && Time.time > 25)
            {
                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("espressomachinesdosage_tutorial");
                PlayerPrefs.SetInt("DosageTutorial_",1);
            }
        }
    }
    #endregion

    #region HelpMethods
    void Reset()
    {
        maxStackCount = 1;
        
        _type = interactableType.machineSlot;
        tag = "Interactable";
        gameObject.layer = 17;
    }

 
    #endregion
}
