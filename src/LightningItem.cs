/*
 * Light fitting that switches a set of lamps and its switch visuals, optionally tied to an
 * ElectricSwitch whose power state gates the lamps. interactObject toggles the light through
 * OnOff, and ElectricSwitchChange follows power changes raised by the switch's switchChangeAction.
 */
using UnityEngine;
using DG.Tweening;
using HighlightPlus;

public class LightningItem : InteractableItem
{
    bool isActive = true;

    public MachineButtonUse[] switchs;
    public Lamps[] lamps;

    void Awake(){
        base.Awake();
        electricSwitch = GetComponent<ElectricSwitch>();
        if(electricSwitch){
            electricSwitch.switchChangeAction += ElectricSwitchChange;
        }
        effect = GetComponent<HighlightEffect>();
    }

    /// <summary>
    /// Power returning only relights the lamps while the light is switched on; the switch objects
    /// show or hide with power either way.
    /// </summary>
    public void ElectricSwitchChange(bool status){
        electricSwitch.isElectricEnable = status;

        if(isActive){
            foreach (var item in lamps)
            {
                item.ChangeStatus(status);
            }
        }

        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(status);
        }
    }

    /// <summary>
    /// With no ElectricSwitch the light counts as always powered. isActive is flipped rather than
    /// set, and interactObject passes !isActive, so the two end equal.
    /// </summary>
    public void OnOff(bool status){

        if(!electricSwitch || electricSwitch.isElectricEnable){
            foreach (var item in lamps)
            {
                item.ChangeStatus(status);
            }
        }

        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(!electricSwitch || electricSwitch.isElectricEnable);
            item.UseButton(!status,0);
        }

        isActive = !isActive;
    }

    /// <summary>
    /// Unlike the base pickUpItem, this neither raises DestroyRequest nor clears stackParent.
    /// </summary>
    public override void pickUpItem()
    {
        if(!canPickedUp){
            return;
        }

        MainSystemController.MainController.pickupManager.PickupItem(this);
        
        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }
    }

    public override void interactObject()
    {
        OnOff(!isActive);
        
    }
}
