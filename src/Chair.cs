/*
 * Lets the player sit on and stand up from a chair, and keeps the customer manager's set of usable
 * chairs in step. Sitting is refused when targetPositions.isFull; otherwise any active utility
 * tool is switched, the chair and player are marked as sitting, the player's position is stored
 * and the sit animation starts. Update then polls every frame for the Interaction or ESC action
 * while this chair is lastSittingChair and standing up is allowed. The chair registers with the
 * customer manager in Start and is removed when picked up or destroyed; an occupied chair cannot
 * be picked up.
 */
using HighlightPlus;
using Photon.Pun;
using UnityEngine;

public class Chair : InteractableItem
{
    /// <summary>
    /// Player position captured just before the sit animation starts.
    /// </summary>
    public Vector3 lastSittingInteractionTransform;
    
    public GameObject playerInteractionPoint;
    public GameObject customerInteractionPoint;
    
    public TargetPositions targetPositions;
    
    private void Awake()
    {
        // Caches the HighlightEffect in the inherited effect field.
        effect = GetComponent<HighlightEffect>();
    }

    void Start()
    {
        MainSystemController.MainController.customerManager.UpdatePossibleInteractions(this, true);
    }

    void Update()
    {
        // All checks must hold, and only the chair whose GameObject is lastSittingChair reacts, so
        // other chairs ignore the key press in their own Update.
        if (MainSystemController.MainController._animationController.canPlayerInteractGetUpChair)
        {
            if (targetPositions.isFull && MainSystemController.MainController.utilityController.isPlayerSitting)
            {
                if (MainSystemController.MainController._animationController.lastSittingChair != null)
                {
                    if (this.gameObject == MainSystemController.MainController._animationController.lastSittingChair)
                    {
                        if (MainSystemController.MainController._gameUIController._playerInput.actions
                                .FindAction("Interaction").WasPressedThisFrame()
                            || MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC")
                                .WasPressedThisFrame())
                        {
                            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton");
                            // The stand animation receives this chair before lastSittingChair is
                            // cleared, and canPlayerInteractGetUpChair is reset so one press
                            // cannot trigger standing again in later frames.
                            MainSystemController.MainController._animationController.playEndCampChair_InteractionFunc(this);
                            MainSystemController.MainController._animationController.lastSittingChair = null;
                            MainSystemController.MainController._animationController.canPlayerInteractGetUpChair =
                                false;
                        }
                    }
                }
            }
        }
    }

    public override void pickUpItem()
    {
        // A full chair with the player not sitting clears a stale lastSittingChair reference to
        // itself; the chair still counts as full below, so the toast follows.
        if (targetPositions.isFull && !MainSystemController.MainController.utilityController.isPlayerSitting)
        {
            if (MainSystemController.MainController._animationController.lastSittingChair != null)
            {
                if (this.gameObject == MainSystemController.MainController._animationController.lastSittingChair)
                {
                    MainSystemController.MainController._animationController.lastSittingChair = null;
                }
            }
        }   
        
        // An occupied chair can never be picked up. A free one leaves the customer interactions as
        // it is picked up.
        if (!targetPositions.isFull)
        {
            if (canPickedUp)
            {
                // The chair leaves the customer interactions before the pickup manager takes it.
                MainSystemController.MainController.customerManager.UpdatePossibleInteractions(this, false);
                MainSystemController.MainController.pickupManager.PickupItem(this);
                if (stackParent != null)
                {
                    stackParent.removeFromStackList(this);
                }
            }
        }else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "YouCantDoThat", 1, true, true);
        }
    }

    // A loaded game destroys the scene's chairs for their saved copies; guests must not sit on them.
    public override void destroyRoomObject()
    {
        MainSystemController.MainController.customerManager.UpdatePossibleInteractions(this, false);
        base.destroyRoomObject();
    }

    public override void interactObject()
    {
        if (MainSystemController.MainController._animationController.canPlayerInteractSitChair)
        {
            if (!targetPositions.isFull)
            {
                // Each active tool's Action method is called with its flag, which is true inside
                // its check, so every active tool is handled in turn before sitting.
                if (MainSystemController.MainController.utilityController.IsUtilityUsage())
                {
                    if (MainSystemController.MainController.utilityController._isBroomActive)
                    {
                        MainSystemController.MainController.utilityController.Action_Broom(MainSystemController.MainController.utilityController._isBroomActive);
                    }

                    if (MainSystemController.MainController.utilityController._isPaintRollerActive)
                    {
                        MainSystemController.MainController.utilityController.Action_PaintingBrush(MainSystemController.MainController.utilityController._isPaintRollerActive);
                    }

                    if (MainSystemController.MainController.utilityController._isGarbageBagActive)
                    {
                        MainSystemController.MainController.utilityController.Action_GarbageBag(MainSystemController.MainController.utilityController._isGarbageBagActive);
                    }

                    if (MainSystemController.MainController.utilityController._isFreshSprayActive)
                    {
                        MainSystemController.MainController.utilityController.Action_FreshSpray(MainSystemController.MainController.utilityController._isFreshSprayActive);
                    }

                    if (MainSystemController.MainController.utilityController._isClubActive)
                    {
                        MainSystemController.MainController.utilityController.Action_Club(MainSystemController.MainController.utilityController._isClubActive);
                    }
                }

                // Marking the chair full before the animation makes a second interaction during it
                // hit the toast branch.
                targetPositions.isFull = true;
                MainSystemController.MainController.utilityController.isPlayerSitting = true;
                
                lastSittingInteractionTransform = MainSystemController.MainController._animationController.gameObject.transform.position;
                MainSystemController.MainController._animationController.playStartCampChair_InteractionFunc(this);
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ChairIsNotAvailable", 1f, true, true);
            }
        }
    }
}
