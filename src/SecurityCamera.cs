/*
 * A powered security camera prop. An ElectricSwitch reports power changes, which record the state
 * and show or hide the machine buttons. Interacting presses each button and flips isActive. Update
 * plays the movable camera's DOTween animation only while power and isActive are both true, and
 * pauses it otherwise. The camera is added to the props system's possible interactions in Start
 * and removed when picked up.
 */
using DG.Tweening;
using HighlightPlus;
using UnityEngine;

public class SecurityCamera : InteractableItem
{
    public int securityCamLevel = 1;
    private bool isActive = true;
    public MachineButtonUse[] switchs;
    public GameObject movableCamGFX;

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
    /// The status argument only sets the button state, while isActive flips on every call;
    /// interactObject passes !isActive to keep the two in step.
    /// </summary>
    public void OnOff(bool status)
    {

        foreach (MachineButtonUse m in switchs)
        {
            m.switchObject.gameObject.SetActive(this.electricSwitch.isElectricEnable);
            m.UseButton(!status, 0);
        }

        isActive = !isActive;

    }

    void OnEnable()
    {
        // Awake has already subscribed when OnEnable first runs, so removing before adding keeps
        // one subscription across enable and disable cycles.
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

    void Update()
    {
        // IsPlaying is checked first so play or pause is issued only when the state changes, not
        // on every frame.
        if (this.electricSwitch.isElectricEnable && isActive)
        {
            if (!movableCamGFX.GetComponent<DOTweenAnimation>().tween.IsPlaying())
            {
                movableCamGFX.GetComponent<DOTweenAnimation>().DOPlay();
            }

        }
        else
        {
            if (movableCamGFX.GetComponent<DOTweenAnimation>().tween.IsPlaying())
            {
                movableCamGFX.GetComponent<DOTweenAnimation>().DOPause();
            }
        }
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
