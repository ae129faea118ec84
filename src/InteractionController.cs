/*
 * Each frame, this controller finds what the player is aiming at and reacts to the interaction
 * keys. A ray from the screen centre selects an interactable, highlights it and shows its overlay.
 * The Fill action does two jobs: with empty hands a hold picks the target up once a progress bar
 * fills, and with an item in hand a hold pours the top fill layer between two containers that
 * CanTransfer picks out. Timestamps, hold flags, the bar tween and rPressCheck (an active pour,
 * which also locks mouse look) carry state from frame to frame. Other systems steer the controller
 * through its public flags and read the current target from Interactable_Object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using DG.Tweening;

/// <summary>
/// Reaches every other system through the MainSystemController.MainController singleton, and
/// registers itself there in Awake, so that object must already be set up before this component
/// wakes.
/// </summary>
public class InteractionController : MonoBehaviour
{
    // ----- MainSystemController -----
    public UtilityController _UtilityController;
    // layers to interact with (raycast target layers)
    public LayerMask interactionLayers;

    // -----------------------------
    private Camera cam;
    /// <summary>
    /// True only while a valid target found by the centre ray is held in Interactable_Object; the
    /// interaction block in Update needs it.
    /// </summary>
    private bool Interact_Available = false;
    /// <summary>
    /// Set by a Fill press on a pickable target and cleared on release or once a pickup is tried,
    /// so one press picks up or warns at most once.
    /// </summary>
    private bool canPickItemLocal;
    /// <summary>
    /// Read here to suspend targeting and interaction; it is not set anywhere in this class.
    /// </summary>
    public bool IsInteracting = false;
    /// <summary>
    /// While true, targeting, interaction, and the start of a pickup hold are all skipped.
    /// </summary>
    public bool inGamePauseMenuOpenStatement = false;
    /// <summary>
    /// Must be true, together with mouseClickInteractionAllowed, for an Interaction press to call
    /// interactObject on the target.
    /// </summary>
    public bool mouseClickInteractionPersistentEnable = true;
    /// <summary>
    /// Cleared for the rest of the current frame by ClickInteractionAllower.
    /// </summary>
    public bool mouseClickInteractionAllowed = true;

    // ------- Interactables -------
    public InteractableItem Interactable_Object;
    private Tween EInteractionTween;
    /// <summary>
    /// Tween that drives pickUpUIFilledBar.fillAmount. It is killed before each new tween so that
    /// two tweens never write the bar at once.
    /// </summary>
    private Tween RInteractionTween;
    /// <summary>
    /// Time of the last Interaction press, recorded only while IsInteracting is true; it gates the
    /// manual hand machine in interaction mode.
    /// </summary>
    private float LastE_PressTime = 0f;
    /// <summary>
    /// Time the current Fill hold began on a pickable target. The pickup fires once rPressTime has
    /// passed since this moment.
    /// </summary>
    private float LastR_PressTime = 0f;
    private float LastG_PressTime = 0f;
    private float LastT_PressTime = 0f;
    private bool isEPressedForShortSec;
    /// <summary>
    /// Becomes true when the Fill hold has lasted rPressTime; pickup needs it, and it resets on
    /// release.
    /// </summary>
    private bool isRPressedForShortSec;
    private bool isGPressedForShortSec;
    private bool isTPressedForShortSec;
    /// <summary>
    /// Items with a pick time of 0.249 or more can be picked up only if this is true, which means
    /// LeftShift was held during the Fill hold.
    /// </summary>
    private bool canMachinesPickedUp;
    /// <summary>
    /// How long Fill must be held before a pickup. It is reset on each press to the target's
    /// itemPickTime when that is at least 0.249, otherwise to 0.125.
    /// </summary>
    private float rPressTime = 0.125f;
    /// <summary>
    /// Pour rate in fill units per second before the Shift/Ctrl multiplier. At 60 fps a frame moves
    /// about 10 × 0.0167 ≈ 0.17 units.
    /// </summary>
    private float fillSpeed = 10f;
    /// <summary>
    /// True from the frame a pour starts until Fill is released; while it is set, mouse look stays
    /// disabled, and releasing Fill turns mouse look back on.
    /// </summary>
    private bool rPressCheck = false;
    /// <summary>
    /// Blocks click interaction for the rest of the current frame. Restarting the coroutine means
    /// repeated calls leave only one instance running.
    /// </summary>
    public void ClickInteractionAllower()
    {
        mouseClickInteractionAllowed = false;
        // StopCoroutine by name only stops coroutines that were started by name, which is why the
        // start call below also uses the string form.
        StopCoroutine("ClickInteractionAllowerNum");
        StartCoroutine("ClickInteractionAllowerNum");

    }
    /// <summary>
    /// Keeps the flag false until the end of the frame, after rendering, then allows clicks again.
    /// An Update that runs later in the same frame still sees false.
    /// </summary>
    private IEnumerator ClickInteractionAllowerNum()
    {
        mouseClickInteractionAllowed = false;
        yield return new WaitForEndOfFrame();
        mouseClickInteractionAllowed = true;
    }

    void Awake()
    {
        // The cached camera is not read in Update, which asks Camera.main directly.
        cam = Camera.main;
        MainSystemController.MainController.interactionController = this;
    }

    void Update()
    {
        // Every input check below goes through this PlayerInput, so the whole frame is skipped
        // until it exists.
        if (MainSystemController.MainController._gameUIController._playerInput == null)
        {
            return;
        }
        // -------- Interactable Control
        if (!inGamePauseMenuOpenStatement && !IsInteracting && !MainSystemController.MainController.utilityController.isBuildingModeEnable && 
            !MainSystemController.MainController.utilityController.isPlayerSitting && !MainSystemController.MainController.utilityController.isPlayerTableCleaning &&
            !MainSystemController.MainController.utilityController._isMarkerModeActive && !MainSystemController.MainController.utilityController._isInteractionModeActive)
        {
            // Targeting runs only when no pause, building, sitting, table-cleaning, marker or
            // interaction mode is active. The ray passes through the viewport centre, the same
            // point as the crosshair.
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            float interactionRange = 4.5f;

            // localEulerAngles.x lies in 0–360. For example, 300 becomes -60, which is below -55,
            // so when looking steeply up the reach grows from 4.5 to 12.5.
            float pitch = Camera.main.gameObject.transform.localEulerAngles.x;
            // Normalize the angle to -180 to 180 degrees
            pitch = (pitch > 180) ? pitch - 360 : pitch;

            // Adjust range based on pitch (looking up or down)
            if (pitch < -55)
            {
                // Looking up
                interactionRange = 12.5f;
            }

            // ------ interaction check ------
            if (Physics.Raycast(ray, out hit, interactionRange, interactionLayers, QueryTriggerInteraction.Ignore))
            {
                // A hit on any other tag counts as no target: the overlay is hidden and the old
                // target is released below.
                if (hit.collider.CompareTag("Interactable") || hit.collider.CompareTag("Customer") || hit.collider.CompareTag("Barista") || hit.collider.CompareTag("Garbage"))
                {
                    // While the radial menu is open, the target is dropped even when the ray hits
                    // a valid tag, so the overlay does not show behind the menu.
                    if (!MainSystemController.MainController.utilityController._isRadialMenuActive)
                    {
                        // Get the interactable item script
                        InteractableItem item = hit.collider.GetComponent<InteractableItem>();

                        // If the hit has no InteractableItem, or it is the item currently held,
                        // nothing changes this frame and the previous target and overlay stay as
                        // they are.
                        if (item != null && MainSystemController.MainController.pickupManager.pickedItem != item)
                        {
                            // The cast to bool uses Unity's object test, which is also false for a
                            // destroyed item, so a target that has been destroyed is not told to
                            // un-highlight.
                            if ((bool)Interactable_Object && Interactable_Object != item)
                            {
                                Interactable_Object.setInteractable(false);
                            }
                            // The overlay is enabled for the new target before it is marked
                            // interactable, and this runs again every frame while the same item
                            // stays hit.
                            Interactable_Object = item;
                            MainSystemController.MainController._gameUIController._OverlayController.EnableItemOverlay(Interactable_Object);
                            Interactable_Object.setInteractable(true);
                            Interact_Available = true;
                        }
                    }
                    else
                    {
                        // Clears the flag, hides the overlay and releases the target. The same
                        // three-step reset appears in each branch where no valid target is aimed
                        // at.
                        Interact_Available = false;
                        MainSystemController.MainController._gameUIController._OverlayController.DisableItemOverlay();
                        if ((bool)Interactable_Object)
                        {
                            Interactable_Object.setInteractable(false);
                            Interactable_Object = null;
                        }
                    }
                }
                else
                {
                    Interact_Available = false;
                    MainSystemController.MainController._gameUIController._OverlayController.DisableItemOverlay();
                    if ((bool)Interactable_Object)
                    {
                        Interactable_Object.setInteractable(false);
                        Interactable_Object = null;
                    }
                }
            }
            else
            {
                Interact_Available = false;
                MainSystemController.MainController._gameUIController._OverlayController.DisableItemOverlay();
                if ((bool)Interactable_Object)
                {
                    Interactable_Object.setInteractable(false);
                    Interactable_Object = null;
                }
            }
        }

        // While seated, only the get-up button shows and the item overlay is hidden every frame,
        // whatever targeting did above.
        if (MainSystemController.MainController.utilityController.isPlayerSitting)
        {
            MainSystemController.MainController._gameUIController._OverlayController.overlayItem.SetActive(false);
            MainSystemController.MainController._gameUIController._OverlayController.chairGetUpButton.SetActive(true);
        }

        // Shows the three space-bar cup buttons only when a cup is held and the item overlay is
        // hidden. Marker mode swaps the single name-writing button for the back and rotate pair.
        InteractableItem heldItem = MainSystemController.MainController.pickupManager.GetPickedItem();

        if (heldItem != null)
        {
            if (!MainSystemController.MainController._gameUIController._OverlayController.overlayItem.activeInHierarchy)
            {
                var pickedObjectType = heldItem._type;
                if (pickedObjectType == interactableType.cup)
                {
                    if (!MainSystemController.MainController.utilityController._isMarkerModeActive)
                    {
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(true);
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(false);
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(false);
                    }
                    else
                    {
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(false);
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(true);
                        MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(true);
                    }
                }
                else
                {
                    MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(false);
                    MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(false);
                    MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(false);
                }
            }
            else
            {
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(false);
            }
            // Checked last, so an open name-writing panel hides all three buttons, whatever the
            // branches above chose.
            if (MainSystemController.MainController._gameUIController._radialMenuController.nameWritingUI.activeInHierarchy)
            {
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(false);
            }
        }
        else
        {
            MainSystemController.MainController._gameUIController._OverlayController.spaceBarCupNameWritingButton.SetActive(false);
            MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupNameWritingButton.SetActive(false);
            MainSystemController.MainController._gameUIController._OverlayController.spaceBarBackCupRotateButton.SetActive(false);
        }

        // The froth and heat buttons show only when a milk-jug container is held, the overlay is
        // visible, and the target is a MilkWand whose MilkWandSlot has no stacked items. Every
        // other path hides them.
        if (heldItem != null)
        {
            if (MainSystemController.MainController._gameUIController._OverlayController.overlayItem.activeInHierarchy)
            {
                var pickedObjectType = heldItem._type;
                if (pickedObjectType == interactableType.container && heldItem.GetComponent<Container>()._containerType == Container.ContainerType.MilkJug)
                {
                    // When there is no target, this branch leaves the two buttons as they were.
                    if (MainSystemController.MainController.interactionController.Interactable_Object != null)
                    {
                        if (MainSystemController.MainController.interactionController.Interactable_Object._type == interactableType.MilkWand)
                        {
                            if (MainSystemController.MainController.interactionController.Interactable_Object.GetComponent<MilkWandSlot>() != null)
                            {
                                if (MainSystemController.MainController.interactionController.Interactable_Object.GetComponent<MilkWandSlot>()._stackedItemObjects.Count == 0)
                                {
                                    MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(true);
                                    MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(true);
                                }
                                else
                                {
                                    MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
                                    MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
                                }
                            }
                            else
                            {
                                MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
                                MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
                            }
                        }
                        else
                        {
                            MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
                            MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
                        }
                    }
                }
                else
                {
                    MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
                    MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
                }
            }
            else
            {
                MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
            }
        }
        else
        {
            MainSystemController.MainController._gameUIController._OverlayController.frothButtonEspressoMachineButton.SetActive(false);
            MainSystemController.MainController._gameUIController._OverlayController.heatButtonEspressoMachineButton.SetActive(false);
        }

        // Key handling on the target needs an unpaused game, a target, no building mode, and the
        // PlayerPrefs key CraftingPanelMode equal to 0, which is also its value when the key is
        // unset.
        if (!inGamePauseMenuOpenStatement && Interactable_Object != null && !MainSystemController.MainController.utilityController.isBuildingModeEnable && PlayerPrefs.GetInt("CraftingPanelMode") == 0)
        {
            MainSystemController.MainController.utilityController.IsUtilityUsage();
            if (!MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen &&
            !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen &&
            !MainSystemController.MainController.utilityController.isShelfPopupOpen && !MainSystemController.MainController.utilityController.isPlayerSitting && !MainSystemController.MainController.utilityController._isInteractionModeActive 
            && (Interactable_Object.canInteractableInServer) && Interact_Available && !IsInteracting)
            {
                // Generic interaction also needs the item to report getInteractable, both
                // click-permission flags, and the utility controller's interaction status.
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame() && Interactable_Object.getInteractable() && mouseClickInteractionPersistentEnable && mouseClickInteractionAllowed && MainSystemController.MainController.utilityController.GetInteractionStatus())
                {
                    Interactable_Object.interactObject();
                }
                // This check does not depend on the extra conditions above, so one Interaction
                // press on a MilkWand can call both interactObject and PutForMilk.
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame() && Interactable_Object._type == interactableType.MilkWand)
                {
                    Interactable_Object.GetComponent<MilkWandSlot>().PutForMilk();
                }
                else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ManualRun").WasPressedThisFrame() && Interactable_Object._type == interactableType.MilkWand)
                {
                    Interactable_Object.GetComponent<MilkWandSlot>().PutForFroth();
                }
                // ManualRun on a customer dismisses it only if CanBeDismissed agrees; MilkWand
                // targets are handled by the ManualRun branch above instead.
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ManualRun").WasPressedThisFrame() && Interactable_Object._type == interactableType.Customer && Interactable_Object.GetComponent<Customer>() != null)
                {
                    if (Interactable_Object.GetComponent<Customer>().CanBeDismissed())
                    {
                        Interactable_Object.GetComponent<Customer>().DismissCustomer();
                    }
                }
            }
        }

        if(MainSystemController.MainController.utilityController._isInteractionModeActive)
        {
            // Because this runs first, a press made while IsInteracting sets LastE_PressTime to
            // now, so the 0.3 s check below fails on that same press. For example, at t = 10, 10.3
            // <= 10 is false.
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame() && IsInteracting)
            {
                LastE_PressTime = Time.time;
            }

            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasReleasedThisFrame())
            {
                isEPressedForShortSec = false;
            }

            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame())
            {
                // Without IsInteracting, the time is not refreshed, so the manual hand machine
                // runs on any press at least 0.3 s after the last recorded one.
                if (LastE_PressTime + 0.3f <= Time.time)
                {
                    isEPressedForShortSec = true;
                    var pickedObject = MainSystemController.MainController.pickupManager.pickedItem;
                    var pickedObjectType = pickedObject._type;
                    // Only a held HandMachine marked isManuel reacts. CanMachineRun decides
                    // between running it and showing the CupIsEmpty toast for 1 s.
                    if (pickedObjectType == interactableType.HandMachine && pickedObject.GetComponent<BaseHandMachine>().isManuel)
                    {
                        if (pickedObject.GetComponent<BaseHandMachine>().CanMachineRun())
                        {
                            // The second argument is a random float between 5 and 10, drawn again
                            // on each run.
                            MainSystemController.MainController.pickupManager.pickedItem.GetComponent<BaseHandMachine>().RunHandMachine(0, UnityEngine.Random.Range(5f, 10f));
                        }
                        else
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 1f, false, false, false, false);
                        }
                    }
                }
            }
        }

        // Starts a pickup hold on a pickable target or a machine slot. Shift permission is cleared
        // here and worked out again in the IsPressed block below.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").WasPressedThisFrame() && Interactable_Object != null)
        {
            if (Interactable_Object.canPickedUp || Interactable_Object._type == interactableType.machineSlot)
            {
                if (!inGamePauseMenuOpenStatement)
                {
                    canMachinesPickedUp = false;

                    // Example: an itemPickTime of 0.5 needs a 0.5 s hold and Shift, while 0.1
                    // falls back to 0.125 s with no Shift needed.
                    if (Interactable_Object.itemPickTime >= 0.249f)
                    {
                        rPressTime = Interactable_Object.itemPickTime;
                    }
                    else
                    {
                        rPressTime = 0.125f;
                    }
                    LastR_PressTime = Time.time;
                    canPickItemLocal = true;
                }

            }
        }

        // Release resets the hold, gives back mouse look if a pour was running, and drains the bar
        // to 0 over 0.25 s.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").WasReleasedThisFrame())
        {
            isRPressedForShortSec = false;
            canPickItemLocal = false;
            if (rPressCheck)
            {
                rPressCheck = false;
                MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
            }

            RInteractionTween.Kill();
            RInteractionTween = (DOTween.To(() => MainSystemController.MainController._gameUIController._OverlayController.pickUpUIFilledBar.fillAmount, x => MainSystemController.MainController._gameUIController._OverlayController.pickUpUIFilledBar.fillAmount = x, 0, .25f)).SetEase(Ease.Linear);
        }
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").IsPressed())
        {
            // For long-pick items, Shift is sampled every frame of the hold, so letting go of
            // Shift before the bar fills blocks the pickup.
            if (Interactable_Object != null && Interactable_Object.itemPickTime >= 0.249f)
            {
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("LeftShift").IsPressed())
                {
                    canMachinesPickedUp = true;
                }
                else
                {
                    canMachinesPickedUp = false;
                }
            }
            else
            {
                canMachinesPickedUp = false;
            }
            // LastR_PressTime is set only by a press on a pickable target, so a hold with no such
            // target can go past it at once and set this flag.
            if (LastR_PressTime + rPressTime <= Time.time)
            {
                isRPressedForShortSec = true;
            }
            else if (!isRPressedForShortSec)
            {
                RInteractionTween.Kill();
                RInteractionTween = (DOTween.To(() => MainSystemController.MainController._gameUIController._OverlayController.pickUpUIFilledBar.fillAmount, x => MainSystemController.MainController._gameUIController._OverlayController.pickUpUIFilledBar.fillAmount = x, 1, rPressTime / 2.75f)).SetEase(Ease.Linear);
            }
        }
        // With empty hands, Fill means pick up. The popup checks here and in the condition below
        // stop a pickup while any menu or popup is open.
        if (!MainSystemController.MainController.pickupManager.GetPickedItem())
        {
            if (!MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen
                && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen)
            {
                // All of these must hold in one frame: Fill still down, a hold started on a
                // pickable target or slot, no pause or popup, and the hold time reached.
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").IsPressed() && canPickItemLocal && Interactable_Object != null && (Interactable_Object.canPickedUp || Interactable_Object._type == interactableType.machineSlot) && (!inGamePauseMenuOpenStatement && !MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen && isRPressedForShortSec))
                {
                    // When utilities are set to auto-disable, any active broom, roller, bag, spray
                    // or club is toggled off first so the hands are free. Otherwise, with a utility
                    // active, the pickup is refused with a toast.
                    if (MainSystemController.MainController.utilityController.isUtilityAutoDisableWhenInteract || !MainSystemController.MainController.utilityController.IsUtilityUsage())
                    {
                        // Each Action call receives the utility's current true state, which the
                        // comment above describes as toggling that utility off.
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
                        // Cleared before the pickup is tried, so a long hold triggers at most one
                        // pickup. Mouse look is given back as well.
                        canPickItemLocal = false;
                        MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                        // A machine slot can start the hold but is never picked up here, because
                        // only canPickedUp items reach pickUpItem.
                        if (Interactable_Object.canPickedUp)
                        {
                            // Long-pick items need canMachinesPickedUp (Shift held during the
                            // hold); short ones are picked up straight away. Either way the
                            // PickUpItem sound goes through playCustomSoundRPC.
                            if (Interactable_Object.itemPickTime >= 0.249f)
                            {
                                if (canMachinesPickedUp)
                                {
                                    Interactable_Object.pickUpItem();
                                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PickUpItem", 1);
                                }
                            }
                            else
                            {
                                Interactable_Object.pickUpItem();
                                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PickUpItem", 1);
                            }
                        }
                    }
                    else if (!MainSystemController.MainController.utilityController.isUtilityAutoDisableWhenInteract)
                    {
                        // Clearing the flag shows the refusal toast once per press, for 5 s,
                        // instead of every frame of the hold.
                        canPickItemLocal = false;
                        ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 5f, false, true, false, false);
                    }
                }
            }
        }
        else if (MainSystemController.MainController.pickupManager.GetPickedItem())
        {
            // With an item in hand, Fill means pour. CanTransfer picks the source and target; when
            // its flag is false, nothing below runs.
            var pickedObject = MainSystemController.MainController.pickupManager.GetPickedItem();
            var result = CanTransfer(pickedObject, Interactable_Object);
            if (result.Item3)
            {
                Container sourceContainer = result.Item1;
                Container targetContainer = result.Item2;
                // Only the last fill layer of the source is poured, and only when the target
                // accepts that layer's item. An empty source or a refused item just hides the
                // transfer overlay.
                if (sourceContainer.fillList.Count > 0 && targetContainer.CanBeFilledWith(sourceContainer.fillList[sourceContainer.fillList.Count - 1].GetFillInventoryItem()))
                {
                    int cupIndex = sourceContainer.fillList.Count - 1;
                    // The first frame of the press only arms the pour: it sets rPressCheck, locks
                    // mouse look and hides the item overlay. Liquid starts moving on the next
                    // frame.
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").WasPressedThisFrame())
                    {
                        rPressCheck = true;
                        MainSystemController.MainController._MouseLook.mouseLookEnabled = false;
                        MainSystemController.MainController._gameUIController._OverlayController.DisableItemOverlay();
                    }
                    else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").WasReleasedThisFrame())
                    {
                        // Release ends the pour, restores the view, hides the transfer overlay and
                        // stops the fill sound.
                        rPressCheck = false;
                        MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                        MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                        MainSystemController.MainController._animationController._FillSoundController.SetFastFill(1);
                        MainSystemController.MainController._animationController._FillSoundController.fillSoundEnabled = false;
                    }
                    else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Fill").IsPressed() && rPressCheck)
                    {
                        // Shift multiplies the rate by 5 and Ctrl divides it by 15; both together
                        // give 5/15 ≈ 0.33. At 60 fps: about 0.17 units a frame normally, 0.83
                        // with Shift, 0.011 with Ctrl.
                        float multiplier = 1f;
                        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("LeftShift").IsPressed() || MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RightShift").IsPressed())
                        {
                            multiplier *= 5f;
                        }
                        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("LeftCtrl").IsPressed() || MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RightCtrl").IsPressed())
                        {
                            multiplier /= 15f;
                        }

                        // While the target can still take this frame's amount, liquid flows a
                        // frame's worth at a time; otherwise the top-up branch below fills only
                        // the space that is left.
                        if (!targetContainer.IsCupFull((fillSpeed * Time.deltaTime * multiplier)))
                        {
                            CupFill fill = sourceContainer.fillList[cupIndex];
                            MainSystemController.MainController._gameUIController._OverlayController.DisableItemOverlay();
                            // If the top layer holds less than one frame's amount, the whole layer
                            // is moved and removed from the source, the pour ends, CupIsEmpty is
                            // shown and an "<identifierName>_empty" event fires.
                            // IncreaseFillAmount runs only after the size test passes.
                            if (fill.GetFillAmount() < (fillSpeed * multiplier * Time.deltaTime) && targetContainer.IncreaseFillAmount(fill))
                            {
                                if (sourceContainer.fillList[cupIndex].GetFillInventoryItem().fillSound != null)
                                {
                                    MainSystemController.MainController._animationController._FillSoundController.SetFillSound(sourceContainer.fillList[cupIndex].GetFillInventoryItem().fillSound);

                                    MainSystemController.MainController._animationController._FillSoundController.fillSoundEnabled = true;
                                    // The cast truncates, so the value is 1 normally, 5 with
                                    // Shift, and 0 when Ctrl is held.
                                    MainSystemController.MainController._animationController._FillSoundController.SetFastFill((int)multiplier);
                                    MainSystemController.MainController._animationController._FillSoundController.PlayFillSound();
                                }

                                sourceContainer.fillList.RemoveAt(sourceContainer.fillList.Count - 1);
                                sourceContainer.UpdateFillGfx();
                                MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                                MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 5f, true);
                                if (sourceContainer.correspodingItem)
                                {
                                    CustomEventSystem.TriggerCustomEvent(sourceContainer.correspodingItem.identifierName + "_empty");
                                }
                            }
                            else if (targetContainer.IncreaseFillAmount(new CupFill(fill.GetFillInventoryItem(), (fillSpeed * Time.deltaTime) * multiplier, fill.GetFillTemperature())))
                            {
                                if (sourceContainer.fillList[cupIndex].GetFillInventoryItem().fillSound != null)
                                {
                                    MainSystemController.MainController._animationController._FillSoundController.SetFillSound(sourceContainer.fillList[cupIndex].GetFillInventoryItem().fillSound);
                                    MainSystemController.MainController._animationController._FillSoundController.fillSoundEnabled = true;
                                    MainSystemController.MainController._animationController._FillSoundController.SetFastFill((int)multiplier);
                                    MainSystemController.MainController._animationController._FillSoundController.PlayFillSound();
                                }

                                if (!sourceContainer.isInfiniteFill)
                                {
                                    sourceContainer.fillList[cupIndex].DecreaseFillAmount((fillSpeed * Time.deltaTime) * multiplier);
                                }
                                sourceContainer.UpdateFillGfx();
                                // The transfer overlay is refreshed every frame while the pour
                                // goes on, after the item overlay was hidden above.
                                MainSystemController.MainController._gameUIController._OverlayController.EnableCupTransferOverlay(sourceContainer, targetContainer);
                            }
                        }
                        else
                        {
                            // Space left in the target. Example: a capacity of 100 with 99.9
                            // inside leaves 0.1 to top up. Once it is filled, the next frames find
                            // 0 and only hide the overlay.
                            float remainingAmount = targetContainer.cupCapacity - targetContainer.GetCupTotalAmount();
                            if (remainingAmount != 0)
                            {
                                CupFill fill = sourceContainer.fillList[cupIndex];
                                // Transfer the remaining space in the destination container (cup fill)
                                // use actual speed value incase of faster/slower fill process

                                if (fill.GetFillAmount() < remainingAmount && targetContainer.IncreaseFillAmount(fill))
                                {
                                    remainingAmount = fill.GetFillAmount();

                                    sourceContainer.fillList.RemoveAt(sourceContainer.fillList.Count - 1);
                                    sourceContainer.UpdateFillGfx();
                                    MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                                    MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                                }
                                else if (targetContainer.IncreaseFillAmount(new CupFill(fill.GetFillInventoryItem(), remainingAmount, fill.GetFillTemperature())))
                                {
                                    if (!sourceContainer.isInfiniteFill)
                                    {
                                        sourceContainer.fillList[cupIndex].DecreaseFillAmount(remainingAmount);
                                        if (fill.GetFillAmount() < 0.1f)
                                        {
                                            sourceContainer.fillList.RemoveAt(sourceContainer.fillList.Count - 1); // Remove the filled item from the source
                                        }
                                    }
                                    sourceContainer.UpdateFillGfx();
                                    MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                                    MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                                }
                                else if (fill.GetFillAmount() < 0.1f)
                                {
                                    sourceContainer.fillList.RemoveAt(sourceContainer.fillList.Count - 1); // Remove the filled item from the source
                                    sourceContainer.UpdateFillGfx();
                                    MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
                                    MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                                }
                                sourceContainer.UpdateFillGfx();
                                // After any top-up attempt, a "<identifierName>_full" event fires
                                // when the target has a corresponding item, and the CupIsFull
                                // toast is shown.
                                if (targetContainer.correspodingItem)
                                {
                                    CustomEventSystem.TriggerCustomEvent(targetContainer.correspodingItem.identifierName + "_full");
                                }
                                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull", 5f, true);
                            }
                            else
                            {
                                MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                            }
                        }
                    }
                }
                else
                {
                    MainSystemController.MainController._gameUIController._OverlayController.DisableTransferOverlay();
                }
            }
        }
    }
    /// <summary>
    /// Returns (source, target, ok) for a pour between the held item and the aimed item. A missing
    /// object, the same object twice, or an unsupported pair of types gives (null, null, false).
    /// </summary>
    public (Container, Container, bool) CanTransfer(InteractableItem pickedObject, InteractableItem targetObject)
    {
        if (!pickedObject)
        {
            return (null, null, false);
        }
        if (!targetObject)
        {
            return (null, null, false);
        }
        if (targetObject == pickedObject)
        {
            return (null, null, false);
        }


        var pickedObjectType = pickedObject._type;
        var targetObjectType = targetObject._type;

        // A held hand machine pours through its machineContainer, into another machine's container
        // or into a cup or container.
        if (pickedObjectType == interactableType.HandMachine)  // Picked object -> Grinder
        {
            if (targetObjectType == interactableType.HandMachine)
            {
                // transfer from picked object (grinder) to targetobject (grinder)
                return (pickedObject.GetComponent<BaseHandMachine>().machineContainer, targetObject.GetComponent<BaseHandMachine>().machineContainer, true);
            }
            else if (targetObjectType == interactableType.cup || targetObjectType == interactableType.container)
            {
                // Aiming at a faucet reverses the direction: the faucet is the source and the held
                // machine's container receives.
                if (targetObject.GetComponent<Container>()._containerType == Container.ContainerType.Faucet)
                {
                    return (targetObject.GetComponent<Container>(), pickedObject.GetComponent<BaseHandMachine>().machineContainer, true);
                }
                else
                {
                    // transfer from picked object to targetObject
                    return (pickedObject.GetComponent<BaseHandMachine>().machineContainer, targetObject.GetComponent<Container>(), true);
                }
            }
            return (null, null, false);
        }

        else if (pickedObjectType == interactableType.container || pickedObjectType == interactableType.cup)
        {
            // A held cup or container pours into a hand machine's container.
            if (targetObjectType == interactableType.HandMachine)  // target object -> Grinder
            {
                // transfer from picked object to targetobject (grinder)
                return (pickedObject.GetComponent<Container>(), targetObject.GetComponent<BaseHandMachine>().machineContainer, true);
            }
            else if (targetObjectType == interactableType.container || targetObjectType == interactableType.cup)
            {
                // As with machines, a faucet target becomes the source, so holding a cup to a
                // faucet fills the cup.
                if (targetObject.GetComponent<Container>()._containerType == Container.ContainerType.Faucet)
                {
                    return (targetObject.GetComponent<Container>(), pickedObject.GetComponent<Container>(), true);
                }
                else
                {
                    // transfer from picked object to targetObject
                    return (pickedObject.GetComponent<Container>(), targetObject.GetComponent<Container>(), true);
                }
            }
            return (null, null, false);
        }


        // Any other held type, such as a MilkWand or a customer, never takes part in a transfer.
        return (null, null, false);
    }
}
