/*
 * A powered wifi router prop. An ElectricSwitch reports power changes, which record the state and
 * show or hide the machine buttons. Interacting presses every button and flips isActive. The
 * router is added to the props system's possible interactions in Start and removed when picked up.
 */
using DG.Tweening;
using HighlightPlus;
using UnityEngine;

public class WifiRouter : InteractableItem
{
    public int wifiRouterLevel=1;
    private bool isActive = true;
    public MachineButtonUse[] switchs;

    private void Awake()
    {
        base.Awake();
        this.electricSwitch = base.GetComponent<ElectricSwitch>();
        if (this.electricSwitch)
        {
            this.electricSwitch.switchChangeAction += ElectricSwitchChange;
        }

        this.effect = base.GetComponent<HighlightEffect>();
    }

    public void ElectricSwitchChange(bool status)
    {
        this.electricSwitch.isElectricEnable = status;
        foreach (MachineButtonUse m in switchs)
        {
            m.switchObject.gameObject.SetActive(status);
        }

    }

    /// <summary>
    /// isActive flips on every call whatever status is; interactObject passes !isActive so the
    /// button state and the flag change together.
    /// </summary>
    public void OnOff(bool status)
    {

        foreach (MachineButtonUse m in switchs)
        {
            // Buttons are shown only while powered, as ElectricSwitchChange also does.
            m.switchObject.gameObject.SetActive(this.electricSwitch.isElectricEnable);
            m.UseButton(!status,0);
        }

        isActive = !isActive;

    }

    void OnEnable()
    {
        // OnEnable follows Awake, so removing before adding leaves the handler subscribed once
        // rather than twice.
        if (this.electricSwitch)
        {
            this.electricSwitch.switchChangeAction -= ElectricSwitchChange;
            this.electricSwitch.switchChangeAction += ElectricSwitchChange;
        }
    }
    void OnDisable()
    {
        this.electricSwitch.switchChangeAction -= ElectricSwitchChange;
    }
    void Start()
    {
       MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, true);
    }

    /// <summary>
    /// Removed from possible interactions as it is picked up.
    /// </summary>
    public override void pickUpItem()
    {
        if (canPickedUp)
        {
            MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, false);
            MainSystemController.MainController.pickupManager.PickupItem(this);
            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }
    public override void interactObject()
    {
        OnOff(!isActive);
    }

}
