/*
 * A fan that can be picked up, whose propellers follow both its own on/off toggle and the power
 * state of an attached ElectricSwitch. Awake subscribes ElectricSwitchChange to the switch's
 * switchChangeAction, OnEnable re-subscribes, and OnDisable unsubscribes. A power change sets
 * isElectricEnable on the switch, spins the propellers only while the fan is active, and shows the
 * button objects only while powered. Interaction toggles the fan through OnOff. Start registers
 * the fan with the ventilation system, and a permitted pickup unregisters it.
 */
using UnityEngine;
using Photon.Pun;
using HighlightPlus;
public class CoolingFan : InteractableItem
{
    public int coolerPower = 1;
    public int coolingSystemLevel = 1;

    /// <summary>
    /// The fan's own on/off state, kept apart from the power state; it starts on.
    /// </summary>
    public bool isActive = true;

    public Propeller[] propeller;
    public MachineButtonUse[] switchs;

    void Awake()
    {
        base.Awake();
        electricSwitch = GetComponent<ElectricSwitch>();
        if (electricSwitch)    
            electricSwitch.switchChangeAction += ElectricSwitchChange;
        
        effect = GetComponent<HighlightEffect>();

    }
    public void ElectricSwitchChange(bool status)
    {
        electricSwitch.isElectricEnable = status;
        // A fan that was switched off keeps its propellers still even when power returns.
        if (isActive)
        {
            foreach (var item in propeller)
            {
                item.ChangeStatus(status);
            }
        }
        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(status);
        }
    }
    public void OnOff(bool status)
    {
        // Propellers change only while powered, but the button objects are still shown or hidden
        // to match power.
        if (electricSwitch.isElectricEnable)
            foreach (var item in propeller)
            {
                item.ChangeStatus(status);
            }
        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(electricSwitch.isElectricEnable);
            item.UseButton(!status, 0);
        }
        // isActive is flipped rather than set to status; interactObject passes !isActive, so on
        // that path the two agree.
        isActive = !isActive;
    }
    private void OnEnable()
    {
        if (electricSwitch)
        {
            // Awake runs before the first OnEnable and has already subscribed, so removing first
            // keeps the handler registered once.
            electricSwitch.switchChangeAction -= ElectricSwitchChange;
            electricSwitch.switchChangeAction += ElectricSwitchChange;
        }
    }
    private void OnDisable()
    {
        electricSwitch.switchChangeAction -= ElectricSwitchChange;
    }
    void Start()
    {
        MainSystemController.MainController.ventilationSystem.UpdateCoolingPossibleInteractions(this, true);
    }
    public override void interactObject()
    {
        OnOff(!isActive);
    }

    /// <summary>
    /// The fan is removed from ventilation as it is picked up.
    /// </summary>
    public override void pickUpItem()
    {
        if (canPickedUp)
        {
            MainSystemController.MainController.ventilationSystem.UpdateCoolingPossibleInteractions(this, false);
            MainSystemController.MainController.pickupManager.PickupItem(this);

            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }
}
