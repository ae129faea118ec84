/*
 * Drives the cafe's open/closed sign. The sign's local Y rotation shows the state: 0 is open and
 * -180 is closed. systemStatus holds the state and is copied into the cafe controller's
 * availability every frame. Init restores a state, interactObject toggles it only after setup and
 * within working hours, and ForceCloseCafe closes the cafe unconditionally. Each change kills the
 * previous rotation tween before starting a 1.5 s elastic one, so two rotations never run against
 * each other.
 */
using DG.Tweening;
using HighlightPlus;
using UnityEngine;

public class OpenCloseSign : InteractableItem
{
    public bool systemStatus;
    public GameObject openClosedSign;
    /// <summary>
    /// Current sign rotation tween, kept so the next state change can stop it before starting its
    /// own.
    /// </summary>
    Tween t1;
    private void Awake()
    {

        this.effect = base.GetComponent<HighlightEffect>();
    }

    /// <summary>
    /// Sets the state without a doorbell or cafe_opened event, unlike the interactive path; only
    /// the toast and the rotation are shown.
    /// </summary>
    public void Init(bool status)
    {
        systemStatus = status;
        if (!systemStatus)
        {
            t1.Kill();
            t1 = openClosedSign.transform.DOLocalRotate(new Vector3(0, -180, 0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeClosed", 1f, false);
        }
        else 
        if (systemStatus)
        {
            t1.Kill();
            t1 = openClosedSign.transform.DOLocalRotate(new Vector3(0, 0,0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeOpen", 1f, false,true,true);
        }
    }
    public override void interactObject()
    {
        if (MainSystemController.MainController.cafeController.isCafeSetupFinished)
        {
            if (MainSystemController.MainController.cafeController.isInCafeWorkingHours().Item1)
            {
                if (!systemStatus)
                {
                    systemStatus = !systemStatus;
                    t1.Kill();
                    t1 = openClosedSign.transform.DOLocalRotate(new Vector3(0, 0, 0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic);
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeOpen", 2f, false, true, true);
                    // Only opening raises cafe_opened; closing by hand or through ForceCloseCafe
                    // fires no matching event.
                    CustomEventSystem.TriggerCustomEvent("cafe_opened");
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorBell",1f);
                }
                else
                if (systemStatus)
                {
                    systemStatus = !systemStatus;
                    t1.Kill();
                    t1 = openClosedSign.transform.DOLocalRotate(new Vector3(0, -180, 0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic);
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeClosed", 2f, false);
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorBell", 1f);
                }
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "YouCantDoThat");
            }
        }
        else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeIsNotYetReady");
        }
    }
    /// <summary>
    /// Ignores setup and working hours, and unlike a manual close it also empties the customer
    /// queue with the CafeClosed reason.
    /// </summary>
    public void ForceCloseCafe()
    {
        systemStatus = false;
        t1.Kill();
        t1 = openClosedSign.transform.DOLocalRotate(new Vector3(0, -180, 0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic);
        ToastMessageSystem.SendInfoWithTranslation("UI Text", "CafeClosed", 2f, false);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DoorBell", 1f);
        MainSystemController.MainController.customerManager.ClearCustomerQueue(CustomerManager.QueueClearType.CafeClosed);
    }
    private void Update()
    {
        // Runs every frame, so any other write to cafeAvailability is replaced by the sign's state
        // on the next Update.
        MainSystemController.MainController.cafeController.cafeAvailability = systemStatus;
        
    }
}
