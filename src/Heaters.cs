/*
 * A heater that can be picked up, whose lamps follow both its on/off toggle and the power state of
 * its ElectricSwitch. ElectricSwitchChange is attached in Awake, re-attached in OnEnable by
 * removing it before adding it, and detached in OnDisable. A power change writes isElectricEnable
 * on the switch and turns the lamps on or off only while the heater is active. It also shows the
 * switch buttons only while there is power. Start registers the heater with the ventilation
 * system's heating interactions, and a permitted pickup removes it.
 */
using UnityEngine;
using Photon.Pun;
using HighlightPlus;

public class Heaters : InteractableItem
{
    public int heaterPower = 1;
    public int heatingSystemLevel = 1;

    public bool isActive = true;

    public Lamps[] lamps;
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
        // An inactive heater keeps its lamps off when power arrives.
        if (isActive)
        {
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
    public void OnOff(bool status)
    {
        // Without power only the buttons update, yet isActive still flips, so the toggle state can
        // change while unpowered.
        if (electricSwitch.isElectricEnable)
            foreach (var item in lamps)
            {
                item.ChangeStatus(status);
            }
        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(electricSwitch.isElectricEnable);
            item.UseButton(!status, 0);
        }
        // Flipped rather than assigned; through interactObject the passed status equals the new
        // value.
        isActive = !isActive;
    }
    private void OnEnable()
    {
        if (electricSwitch)
        {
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
        // Registration happens in Start, which runs after every Awake, and is undone by
        // pickUpItem.
        MainSystemController.MainController.ventilationSystem.UpdateHeatingPossibleInteractions(this, true);
    }
    public override void interactObject()
    {
        OnOff(!isActive);
    }
    /// <summary>
    /// Removed from ventilation as it is picked up.
    /// </summary>
    public override void pickUpItem()
    {
        // When pickup is not allowed, the heater stays registered with the ventilation system.
        if (canPickedUp)
        {
            MainSystemController.MainController.ventilationSystem.UpdateHeatingPossibleInteractions(this, false);
            MainSystemController.MainController.pickupManager.PickupItem(this);

            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }
}
