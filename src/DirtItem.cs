/*
 * A networked dirt object that players clean in one of two ways: by repeated CleanDirt calls,
 * which shrink and then fade it, or by interacting with it while holding a garbage bag. Every
 * removal ends in destroyRoomObject. That method clears references held elsewhere, including the
 * cleaning controller's list so cleanness is recomputed, before destroying the object.
 */
using UnityEngine;
using DG.Tweening;
using Photon.Pun;
using UnityEngine.Localization.Settings;

public class DirtItem : InteractableItem
{
    public DirtType dirtType;
    /// <summary>
    /// Incremented by the cleaning controller on each day change; the item is destroyed once this
    /// reaches 2.
    /// </summary>
    public int dirtDayDecay;

    private bool _isCleaned;
    /// <summary>
    /// Starting at 1 means one shrinking clean happens before the final fade-out clean.
    /// </summary>
    private int currentDirtLevel = 1;

    /// <summary>
    /// How much garbage bag fill this item adds when picked up.
    /// </summary>
    public int dirtCapacity = 1;
    public bool canPickableByPlayerGarbageContainer = true;

    /// <summary>
    /// Each normal clean lowers the dirt level by one and shrinks the item; once it reaches zero,
    /// the next call fades it out and destroys it; an instant clean takes that final step at once.
    /// _isCleaned makes sure it runs only once.
    /// </summary>
    public void CleanDirt(bool instantCleaning = false)
    {
        if (!instantCleaning)
        {
            if (currentDirtLevel > 0)
            {
                GetComponentInChildren<Renderer>().material.DOFade(0.75f, 1f);
                transform.DOScale(transform.localScale / 1.5f, 1f);
                currentDirtLevel--;
                return;
            }
        }

        if (!_isCleaned)
        {
            CustomEventSystem.TriggerCustomEvent("trash_destroyed");
            CustomEventSystem.TriggerAchivementEvent("clean_item", 1);

            GetComponentInChildren<Renderer>().material.DOFade(0f, 1f).OnComplete(() => destroyRoomObject());
            transform.DOScale(0f, 1f);
            _isCleaned = true;
        }
    }

    /// <summary>
    /// Marked as a Photon RPC so it can also be called remotely.
    /// </summary>
    [PunRPC]
    public override void destroyRoomObject()
    {
        // Clears the animation controller's current interactable if it points at this object, so
        // nothing keeps a reference to it after destruction.
        if (MainSystemController.MainController._animationController.Interactable_Object == this)
        {
            MainSystemController.MainController._animationController.Interactable_Object = null;
        }

        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }

        MainSystemController.MainController.cleaningController.RemoveFromDirtList(this);
        Destroy(gameObject);
    }

    public override void interactObject()
    {
        var utilityController = MainSystemController.MainController.utilityController;

        // Garbage needs an active garbage bag with remaining uses, and each pickup costs one use.
        if (dirtType == DirtType.garbage)
        {
            if (!utilityController._isGarbageBagActive)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "PickYourGarbageBagToCleanIt", 1.5f, false, true, false, false, "");
                return;
            }

            // A used-up bag (duration 0 or less) triggers the garbage bag action, is flagged as
            // not held with its duration set to 0, and shows a localized toast with a broken-item
            // sound; this item stays.
            if (utilityController.garbageBagDuration <= 0f)
            {
                utilityController.Action_GarbageBag(utilityController._isGarbageBagActive);
                utilityController.isGotGarbageBag = false;
                utilityController.garbageBagDuration = 0f;

                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ItemDurationOver");
                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                }
                else
                    nameOp.Completed += o => { ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true); };

                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BrokenUtilitySound", 1f);
                return;
            }

            // Pickup adds dirtCapacity to the bag fill, sets the bag lid, uses one duration point,
            // fires the cleaning events and removes this item. Items flagged as not pickable only
            // show a toast pointing to the outside trash box.
            if (canPickableByPlayerGarbageContainer)
            {
                utilityController.IncreaseGarbageBagFill(dirtCapacity);
                utilityController.garbageBagObject.GetComponent<GarbageBag>().LidStatus(true);
                utilityController.garbageBagDuration--;
                CustomEventSystem.TriggerAchivementEvent("clean_item", 1);
                CustomEventSystem.TriggerCustomEvent("trash_collected");
                destroyRoomObject();
                return;
            }

            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThrowThisGarbageInTheLargeTrashBoxOutside", 1.5f, true, false, false, false, "");
        }
        else if (dirtType == DirtType.broom)
        {
            // Broom dirt is not cleaned here; this only warns when no broom is active.
            if (!utilityController._isBroomActive)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "PickYourBroomToCleanIt", 1.5f, false, true, false, false, "");
            }
        }
    }
}
