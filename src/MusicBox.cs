/*
 * A music box that shows or hides its music object on each interaction and sets its switch visuals
 * from an ElectricSwitch's power state. It subscribes to the switch's change action in Awake and
 * OnEnable, removing the handler first in OnEnable so it is not attached twice. It registers its
 * possible interactions with the props system in Start and withdraws them when picked up.
 */
using UnityEngine;
using DG.Tweening;
using HighlightPlus;

public class MusicBox : InteractableItem
{
    /// <summary>
    /// Starts true, so musicObject is shown at Awake.
    /// </summary>
    bool isActive = true;
    public int musicBoxLevel = 1;

    public MachineButtonUse[] switchs;
    public GameObject musicObject;

    void Awake()
    {
        base.Awake();
        electricSwitch = GetComponent<ElectricSwitch>();
        if (electricSwitch)
        {
            electricSwitch.switchChangeAction += ElectricSwitchChange;
        }
        effect = GetComponent<HighlightEffect>();

        if (musicObject != null)
        {
            musicObject.SetActive(isActive);
        }

    }

    /// <summary>
    /// Power changes only show or hide the switches; the music object is not touched here.
    /// </summary>
    public void ElectricSwitchChange(bool status)
    {
        electricSwitch.isElectricEnable = status;

        foreach (var item in switchs)
        {
            item.switchObject.gameObject.SetActive(status);
        }
    }

    /// <summary>
    /// Both branches show the switches according to power and press them with the inverted status.
    /// Then isActive flips, and the music object follows it. This method expects an ElectricSwitch
    /// on the object.
    /// </summary>
    public void OnOff(bool status)
    {

        if (electricSwitch.isElectricEnable)
        {
            foreach (var item in switchs)
            {
                item.switchObject.gameObject.SetActive(electricSwitch.isElectricEnable);
                item.UseButton(!status, 0);
            }
        }
        else
        {
            foreach (var item in switchs)
            {
                item.switchObject.gameObject.SetActive(electricSwitch.isElectricEnable);
                item.UseButton(!status, 0);
            }
        }

        isActive = !isActive;
        if (musicObject != null)
        {
            musicObject.SetActive(isActive);
        }
    }

    void OnEnable()
    {
        if (electricSwitch)
        {
            electricSwitch.switchChangeAction -= ElectricSwitchChange;
            electricSwitch.switchChangeAction += ElectricSwitchChange;
        }
    }
    void OnDisable()
    {
        electricSwitch.switchChangeAction -= ElectricSwitchChange;
    }

    void Start()
    {
        MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, true);
    }




    /// <summary>
    /// Withdraws its possible interactions before the pickup. Like LightningItem, it neither raises
    /// DestroyRequest nor clears stackParent.
    /// </summary>
    public override void pickUpItem()
    {
        if (!canPickedUp)
        {
            return;
        }

        MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, false);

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
