/*
 * Drives the player's hand-held tools (broom, paint roller, garbage bag, fresh spray, club) and
 * two hold modes: cup-name marking and hand-machine interaction. Update reads the input actions
 * every frame. ManualRun starts a held hand machine. ESC, Inventory and Utility close the topmost
 * open popup, then fall through to the pause menu, the inventory or the radial menu. A held
 * Interaction press swings the club. Each Action_ method takes the tool's current state, calls
 * DisableAllActions first and then stores the inverse, so at most one tool is out at a time. This
 * class only reads the popup and tablet flags; it never sets them.
 */
using UnityEngine.Localization;
using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using DG.Tweening;
using HighlightPlus;
using Photon.Pun;
using UnityEngine.InputSystem;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Awake overwrites the shared reference in MainSystemController.MainController, so if two
/// instances exist, the one that wakes last is the one every cross-reference reaches.
/// </summary>
public class UtilityController : MonoBehaviour
{
    /// <summary>
    /// Public, but Awake replaces any Inspector value with the AnimationController on the same
    /// GameObject.
    /// </summary>
    public AnimationController _AnimationController;

    /// <summary>
    /// This class only reads this flag. When it is true, ESC, Inventory and Utility close the
    /// radial menu. When it is false, Utility opens it.
    /// </summary>
    public bool _isRadialMenuActive;

    /// <summary>
    /// Blocks both opening the inventory and opening the radial menu. Update reads it through the
    /// shared controller reference, not through this.
    /// </summary>
    public bool isPlayerSitting;

    public bool isPlayerTableCleaning = false;

    [Header("Mop")]
    public bool isGotBroom = false;
    public bool _isBroomActive;
    public GameObject broomObject;
    public float broomDuration;

    [Header("Paint Roller")]
    public bool isGotPaintingRoller = false;
    public bool _isPaintRollerActive;
    public GameObject paintRollerObject;
    public float paintRollerDuration;

    [Header("GarbageBag")]
    public bool isGotGarbageBag = false;
    public bool _isGarbageBagActive;
    public GameObject garbageBagObject;
    /// <summary>
    /// Count of loads added through IncreaseGarbageBagFill. It goes back to 0 once it passes
    /// garbageBagCapacity.
    /// </summary>
    int garbageBagFill = 0;
    /// <summary>
    /// Overflow threshold. A bag spawns only when the fill is strictly greater than this, so with
    /// unit steps the seventh call spawns it.
    /// </summary>
    int garbageBagCapacity = 6;
    public float garbageBagDuration;

    [Header("Club")]
    public bool isGotClub = false;
    public bool _isClubActive;
    public GameObject clubObject;

    /// <summary>
    /// Update calls HitAllower(true) on this before each club swing animation.
    /// </summary>
    public C_Axe axeSystem;
    public bool canDamageMeleeAttacking = true;
    /// <summary>
    /// Written only by MeleeAttackStatusUpdate.
    /// </summary>
    public bool isMeleeAttacking = false ;
    /// <summary>
    /// Time.time of the last club swing. Update requires at least 2 seconds since this value before
    /// the next swing.
    /// </summary>
    float lastMeleeAttackTime;
    int weaponType = 1;
    public float clubDuration;

    [Header("FreshSpray")]
    public bool isGotFreshSpray = false;

    public bool _isFreshSprayActive;
    public GameObject freshSprayObject;

    public float freshSprayDuration;

    [Header("MarkerObject")]
    public bool isGotMarker = true;
    public GameObject markerObject;
    public bool _isMarkerModeActive;
    /// <summary>
    /// Awake sets this to markerObject's own Transform. Action_Marker reads its localPosition when
    /// marker mode is entered.
    /// </summary>
    private Transform markerStartPosition;
    public Transform cupHoldPosition;
    public GameObject hotCoffeRoot;
    public GameObject iceCoffeRoot;
    /// <summary>
    /// Indexed by CupIndex of the held cup's Container.cupSize, giving indices 0 to 3.
    /// Action_Marker parents the cup to the selected slot, so the array needs four entries for
    /// venti cups.
    /// </summary>
    public GameObject[] hotCoffeeHoldObjects;
    public GameObject[] iceCoffeeHoldObjects;
    public float markerDuration;


    [Header("InteractionObject")]
    public bool isGotInteractionMode  = true;
    public GameObject interactionObject;
    public bool _isInteractionModeActive;
    private Transform interactionAnchorPosition;
    /// <summary>
    /// Only element 0 is used. Action_Interaction parents the held item to it when the mode opens,
    /// so the array must not be empty.
    /// </summary>
    public GameObject[] interactionHoldObjects;
    public Transform interactionHoldPosition;
    public float interactionModeDuration;

    public bool isUtilityAutoDisableWhenInteract = true;
    public bool isUtilityAutoDisableWhenBuild = true;

    /// <summary>
    /// When true, both the inventory key and the Utility key do nothing beyond closing popups.
    /// </summary>
    public bool isBuildingModeEnable;

    /// <summary>
    /// The close priority in all three key branches of Update is: inventory, recipe detail,
    /// achievements, recipes, sleep save, shelf, then tablet. Only the first open one closes per
    /// press.
    /// </summary>
    [HideInInspector] public bool isTabletEnable;
    public bool isInventoryOpen;
    public int playerFloorId = -1;

    [HideInInspector] public bool isOverlayUIFillPanel;
    [HideInInspector] public bool isPopupCanvasOpen = false;
    [HideInInspector] public bool isCoffeeRecipesPopupOpen = false;
    [HideInInspector] public bool isCoffeeRecipesDetailPopupOpen = false;
    [HideInInspector] public bool isAchievementsPopupOpen = false;
    [HideInInspector] public bool isSleepSavePopupOpen = false;
    [HideInInspector] public bool isShelfPopupOpen = false;


    #region MainGameLoop
    /// <summary>
    /// Registers this instance, caches the animation controller, records the marker start
    /// transform, and grants the broom, marker and garbage bag. The paint roller, fresh spray and
    /// club stay unowned until their Buy methods are called.
    /// </summary>
    private void Awake()
    {
        // Done first so that later reads through
        // MainSystemController.MainController.utilityController resolve to this instance. Those
        // reads happen in Update, IncreaseGarbageBagFill and GetInteractionStatus.
        MainSystemController.MainController.utilityController = this;

        _AnimationController = GetComponent<AnimationController>();

        // markerObject must be assigned. If it is not, this line throws and the three Buy calls
        // below never run.
        markerStartPosition = markerObject.transform;
        BuyBroom();
        BuyMarker();
        BuyGarbageBag();
    }

    /// <summary>
    /// The Buy methods only mark a tool as owned and give it a very large duration. None of them
    /// takes the tool out. That is left to the matching Action_ method.
    /// </summary>
    public void BuyBroom()
    {
        isGotBroom =true;
        broomDuration = 9999999.0f;
    }

    public void BuyPaintRoller()
    {
        isGotPaintingRoller = true;
        paintRollerDuration = 9999999.0f;
    }

    public void BuyGarbageBag()
    {
        isGotGarbageBag = true;
        garbageBagDuration = 9999999.0f;
    }

    public void BuyFreshSpray()
    {
        isGotFreshSpray = true;
        freshSprayDuration = 9999999.0f;
    }

    public void BuyClub()
    {
        isGotClub = true;
        clubDuration = 9999999.0f;
    }

    public void BuyMarker()
    {
        isGotMarker = true;
        markerDuration = 9999999.0f;
    }

    /// <summary>
    /// Passing false makes later Action_Interaction calls show only an
    /// "InteractionModeNotAvailable" toast when asked to open.
    /// </summary>
    public void EInteractionModeStatus(bool stat) {
        isGotInteractionMode = stat;
    }

    /// <summary>
    /// Runs the whole input pipeline for this controller. At most one of the ESC, Inventory and
    /// Utility branches acts per frame, in that precedence. The club section at the end runs
    /// afterwards unless an earlier branch returned.
    /// </summary>
    void Update()
    {
        #region ItemInteractions
       

        // Until the player input exists, nothing in Update runs, including the club swing.
        if (MainSystemController.MainController._gameUIController._playerInput == null)
            return;

        // process input action
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ManualRun", false).WasPressedThisFrame() == true)
        {
            // Only an item carrying a BaseHandMachine whose CanMachineRun is true can be started.
            // The overlay button for its type must also be visible. Action_Interaction(false)
            // means "mode currently off", so it opens interaction mode.
            InteractableItem physicalItem = MainSystemController.MainController.pickupManager.GetPickedItem();
            if (physicalItem != null)
            {
                if (physicalItem.GetComponent<BaseHandMachine>() && physicalItem.GetComponent<BaseHandMachine>().CanMachineRun())
                {
                    // Checked in order: grinder, frother, whip creamer, shaker. The whip creamer
                    // and the shaker both depend on shakeButton, and only the first matching
                    // component type is considered.
                    if (physicalItem.GetComponent<HandGrinder>() != null)
                    {
                        if (MainSystemController.MainController._gameUIController._OverlayController.grindButton.activeInHierarchy == true)
                        {
                            Action_Interaction(false);
                        }
                    }
                    else if (physicalItem.GetComponent<HandFrother>() != null)
                    {
                        if (MainSystemController.MainController._gameUIController._OverlayController.frothButton.activeInHierarchy == true)
                        {
                            Action_Interaction(false);
                        }

                    }
                    else if (physicalItem.GetComponent<WhipCreamer>() != null)
                    {
                        if (MainSystemController.MainController._gameUIController._OverlayController.shakeButton.activeInHierarchy == true)
                        {
                            Action_Interaction(false);
                        }
                    }
                    else if (physicalItem.GetComponent<ShakerFunction>() != null)
                    {
                        if (MainSystemController.MainController._gameUIController._OverlayController.shakeButton.activeInHierarchy == true)
                        {
                            Action_Interaction(false);
                        }
                    }
                }
            }
        }
        #endregion

        #region Pausing_Menu


        // ESC is handled only after the local game has loaded, and while neither save UI flag is
        // set. Otherwise the press falls through to the Inventory and Utility checks.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC", false).WasPressedThisFrame() == true && MainSystemController.MainController._animationController.isGameLocalLoaded == true && MainSystemController.MainController._gameUIController.menuController.saveGameUIFlag == false && MainSystemController.MainController._gameUIController.menuController.savingGameUIFlag == false)
        {
            // Closes only the highest-priority open popup. A second press is needed to close the
            // next one.
            if (this.isInventoryOpen == true)
            {
                MainSystemController.MainController._gameUIController._inventoryUIController.CloseInventory();
            }
            else if (this.isCoffeeRecipesDetailPopupOpen == true)
            {
                MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipesDetail();
            }
            else if (this.isAchievementsPopupOpen == true)
            {
                MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseAchievements();
            }
            else if (this.isCoffeeRecipesPopupOpen == true)
            {
                MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipes(true);
            }
            else if (this.isSleepSavePopupOpen == true)
            {
                MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseSleepSave();
            }
            else if (this.isShelfPopupOpen == true)
            {
                MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseShelf();
            }
            else if (this.isTabletEnable == true)
            {
                MainSystemController.MainController._gameUIController.cafeCanvasController.CloseCanvas();
            }
            else if (this._isRadialMenuActive == true&&MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC", false).WasPressedThisFrame() == true)
            {
                // pickedItem is checked before _type, so an empty hand takes the else path and
                // closes the plain radial menu.
                if(MainSystemController.MainController.pickupManager.pickedItem!=null&&MainSystemController.MainController.pickupManager.pickedItem._type==interactableType.cup)
                {
                    MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWriting(false);
                }
                else
                {
                    MainSystemController.MainController._gameUIController._radialMenuController.disableRadialMenu(false);
                }
            }

            else if (this._isRadialMenuActive == false && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC", false).WasPressedThisFrame() == true)
            {
                // isTabletEnable is always false here, because the tablet branch above would have
                // caught it. So this test reduces to "an item is held". With an item held, ESC
                // leaves marker or interaction mode. With empty hands, ESC opens the pause menu.
                if (!(this.isTabletEnable == false && MainSystemController.MainController.pickupManager.pickedItem == null))
                {


                    // Both checks can run on the same press. Marker mode is accepted first, then
                    // interaction mode is toggled off by passing true as its current state.
                    if (_isMarkerModeActive == true)
                    {
                        MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWritingByAccept(true);
                    }

                    if (_isInteractionModeActive == true)
                    {
                        Action_Interaction(true);
                    }
                }
                else
                {
                    MainSystemController.MainController._gameUIController.menuController.MenuUpdate(false);
                }
            }
        }
        else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true && !MainSystemController.MainController.utilityController.isPlayerSitting && MainSystemController.MainController._animationController._Controller.status != Status.crouching && PlayerPrefs.GetInt("BackPackInteractionMode") == 0 && MainSystemController.MainController._gameUIController.menuController.saveGameUIFlag == false)
        {
            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
            {
                // Records whether this press was used to close something. Only an unused press can
                // go on to open the inventory, so one press never both closes a popup and opens
                // the inventory.
                bool utilityEscapeEffect = false;
                if (this.isInventoryOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController._inventoryUIController.CloseInventory();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isCoffeeRecipesDetailPopupOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipesDetail();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isAchievementsPopupOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseAchievements();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isCoffeeRecipesPopupOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipes(true);
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isSleepSavePopupOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseSleepSave();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isShelfPopupOpen == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseShelf();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this.isTabletEnable == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        MainSystemController.MainController._gameUIController.cafeCanvasController.CloseCanvas();
                        utilityEscapeEffect = true;
                    }
                }
                else if (this._isRadialMenuActive == true && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                {
                    if (MainSystemController.MainController.pickupManager.pickedItem != null && MainSystemController.MainController.pickupManager.pickedItem._type == interactableType.cup)
                    {
                        MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWriting(false);
                        utilityEscapeEffect = true;
                    }
                    else
                    {
                        MainSystemController.MainController._gameUIController._radialMenuController.disableRadialMenu(false);
                        utilityEscapeEffect = true;
                    }
                }
                else if (this._isRadialMenuActive == false && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                {
                    // Unlike the ESC branch, this does not require an item in hand before leaving
                    // marker or interaction mode.
                    if (_isMarkerModeActive == true)
                    {
                        MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWritingByAccept(true);
                        utilityEscapeEffect = true;
                    }

                    if (_isInteractionModeActive == true)
                    {
                        Action_Interaction(true);
                        utilityEscapeEffect = true;
                    }
                }

                // The inventory opens only with empty hands, the radial menu closed, no tablet, no
                // building mode and no save UI. The repeated key check inside is already true
                // here.
                if (!utilityEscapeEffect && !isTabletEnable && !isBuildingModeEnable && MainSystemController.MainController.pickupManager.pickedItem == null && _isRadialMenuActive == false && MainSystemController.MainController._gameUIController.menuController.saveGameUIFlag == false)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Inventory", false).WasPressedThisFrame() == true)
                    {
                        // Passing the tool's true active flag turns that tool off, and each call
                        // also runs DisableAllActions. Every tool is therefore put away before the
                        // inventory opens, unless the pause menu or an ongoing interaction makes
                        // the call show a toast instead.
                        if (this._isBroomActive == true)
                        {
                            Action_Broom(this._isBroomActive);
                        }
                        if (this._isPaintRollerActive == true)
                        {
                            Action_PaintingBrush(this._isPaintRollerActive);
                        }
                        if (this._isGarbageBagActive == true)
                        {
                            Action_GarbageBag(this._isGarbageBagActive);
                        }
                        if (this._isFreshSprayActive == true)
                        {
                            Action_FreshSpray(this._isFreshSprayActive);
                        }
                        // Passes isGotClub, not _isClubActive, so an owned club goes through
                        // Action_Club(true) even when it is not drawn. This leaves _isClubActive
                        // false either way.
                        if (this.isGotClub == true)
                        {
                            Action_Club(this.isGotClub);
                        }
                        MainSystemController.MainController._gameUIController._inventoryUIController.openInventory();
                    }
                }
            }
        }

        else
        {
            // The Utility key first closes the topmost popup or the tablet, in the same order as
            // the other keys. The repeated check inside the tablet branch is already true here.
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Utility", false).WasPressedThisFrame() == true && MainSystemController.MainController._gameUIController.menuController.saveGameUIFlag == false)
            {
                if (this.isInventoryOpen == true)
                {
                    MainSystemController.MainController._gameUIController._inventoryUIController.CloseInventory();
                }
                else if (this.isCoffeeRecipesDetailPopupOpen == true)
                {
                    MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipesDetail();
                }
                else if (this.isAchievementsPopupOpen == true)
                {
                    MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseAchievements();
                }
                else if (this.isCoffeeRecipesPopupOpen == true)
                {
                    MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipes(true);
                }
                else if (this.isSleepSavePopupOpen == true)
                {
                    MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseSleepSave();
                }
                else if (this.isShelfPopupOpen == true)
                {
                    MainSystemController.MainController._gameUIController.gameObject.GetComponent<PopupCanvasUIController>().CloseShelf();
                }
                else if (this.isTabletEnable == true)
                {
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Utility", false).WasPressedThisFrame() == true && MainSystemController.MainController._gameUIController.menuController.saveGameUIFlag == false)
                    {
                        MainSystemController.MainController._gameUIController.cafeCanvasController.CloseCanvas();
                    }
                }
                else if (this.isTabletEnable == false)
                {
                    // A tutorial closed only by Enter swallows the Utility press. The return also
                    // skips the club section for this frame. Tutorials closable by All or Space
                    // are closed, and the press continues.
                    if (MainSystemController.MainController._gameUIController._TutorialController.currentTutorial != null)
                    {

                        if (MainSystemController.MainController._gameUIController._TutorialController.currentTutorial.closeType == Tutorial.CloseType.Enter)
                        {
                            return;
                        }
                        else if (MainSystemController.MainController._gameUIController._TutorialController.currentTutorial.closeType == Tutorial.CloseType.All | MainSystemController.MainController._gameUIController._TutorialController.currentTutorial.closeType == Tutorial.CloseType.Space)
                        {
                            MainSystemController.MainController._gameUIController._TutorialController.closeAllTutorials(true);
                        }

                    }
                    // With any tool out, the Utility key just puts everything away, and the radial
                    // menu stays closed. This return also skips the club section for this frame.
                    if (IsUtilityUsage() == true)
                    {
                        DisableAllActions();
                        return;
                    }
                    else
                    {
                        // Each listed flag blocks the radial menu. The sitting and pause-menu
                        // checks are evaluated here even though the popup and tablet flags were
                        // already ruled out by the branches above.
                        if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.utilityController.isPlayerSitting && !isBuildingModeEnable && this.isInventoryOpen == false && this.isCoffeeRecipesDetailPopupOpen == false && this.isAchievementsPopupOpen == false && this.isCoffeeRecipesPopupOpen == false && this.isSleepSavePopupOpen == false && this.isShelfPopupOpen == false && this.isTabletEnable == false)
                        {
                            // Radial closed, holding a cup: the first press opens the name-writing
                            // menu, and a press during marker mode accepts the name. Holding any
                            // other item does nothing. Empty hands open the main radial menu.
                            if (this._isRadialMenuActive == false)
                            {
                                if (MainSystemController.MainController.pickupManager.pickedItem != null)
                                {
                                    if (MainSystemController.MainController.pickupManager.pickedItem._type == interactableType.cup)
                                    {
                                        if (_isMarkerModeActive == false)
                                        {
                                            MainSystemController.MainController._gameUIController._radialMenuController.openMenu(MainSystemController.MainController._gameUIController._radialMenuController.nameWritingUI);
                                        }
                                        else if (_isMarkerModeActive == true)
                                        {
                                            MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWritingByAccept(true);
                                        }
                                    }
                                }

                                // Checked separately rather than as an else, because the cup
                                // branch above never changes pickedItem.
                                if (MainSystemController.MainController.pickupManager.pickedItem == null)
                                {
                                    MainSystemController.MainController._gameUIController._radialMenuController.openMenu(MainSystemController.MainController._gameUIController._radialMenuController.mainUI);
                                }
                            }
                            else
                            {
                                // Radial open: closes it with the call that matches its form, as
                                // in the other key branches.
                                if (MainSystemController.MainController.pickupManager.pickedItem != null && MainSystemController.MainController.pickupManager.pickedItem._type == interactableType.cup)
                                {
                                    MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWriting(false);
                                }
                                else
                                {
                                    MainSystemController.MainController._gameUIController._radialMenuController.disableRadialMenu(false);
                                }

                            }
                        }
                    }

                }
            }

        }
        #endregion

        #region Club_Usage
        // Swings while Interaction is held. IsPressed is used rather than WasPressedThisFrame, so
        // holding the key repeats the swing. Every popup, the inventory, the tablet and the radial
        // menu must be closed. Example: after a swing at t=10.0, the next swing can happen at
        // t>=12.0, and only 0.1 s or more after the radial menu's last activation.
        if (this._isClubActive && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction", false).IsPressed() == true && !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !this._isRadialMenuActive && !this.isInventoryOpen && this.isCoffeeRecipesDetailPopupOpen == false && this.isAchievementsPopupOpen == false && this.isCoffeeRecipesPopupOpen == false && this.isSleepSavePopupOpen == false && this.isShelfPopupOpen == false && !this.isTabletEnable && ( Time.time - this.lastMeleeAttackTime) >= 2.0f && ((Time.time - MainSystemController.MainController._gameUIController._radialMenuController.lastRadialActivationTime) >= 0.1f))
        {
            axeSystem.HitAllower(true);

            // The integer Random.Range excludes its upper bound, so this yields 0 or 1, one per
            // attack animation. Both paths stamp the swing time.
            int randomHitAnim = Random.Range(0, 2);
            if (randomHitAnim == 0)
            {
                _AnimationController.AttackAxe_1();
                lastMeleeAttackTime = Time.time;
            }
            else if (randomHitAnim == 1)
            {
                _AnimationController.AttackAxe_2();
                lastMeleeAttackTime = Time.time;
            }
        }
        #endregion
    }
    #endregion

    #region Utilities
    /// <summary>
    /// Reports whether any of the five tools is out. Marker mode and interaction mode are not
    /// counted, so Update's Utility path does not treat them as tools in use.
    /// </summary>
    public bool IsUtilityUsage()
    {
        if (_isBroomActive == true || _isPaintRollerActive == true || _isGarbageBagActive == true || _isFreshSprayActive == true || _isClubActive == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the name of the first active tool, checked in the order broom, roller, bag, spray,
    /// club. The string matches that tool's field name. It returns an empty string when none is
    /// active.
    /// </summary>
    public string WhichUtilityUsage()
    {
        if (_isBroomActive)
        {
            return "_isBroomActive";
        }
        if (_isPaintRollerActive)
        {
            return "_isPaintRollerActive";
        }
        if (_isGarbageBagActive)
        {
            return "_isGarbageBagActive";
        }
        if (_isFreshSprayActive)
        {
            return "_isFreshSprayActive";
        }
        if (_isClubActive)
        {
            return "_isClubActive";
        }
        return "";
    }

    /// <summary>
    /// Turns off whatever is active and leaves inactive tools untouched, so calling it with nothing
    /// active changes nothing. Every Action_ method calls it before toggling, which keeps at most
    /// one tool or mode on.
    /// </summary>
    public void DisableAllActions()
    {
        if (_isBroomActive)
        {
            _isBroomActive = false;
            broomObject.SetActive(_isBroomActive);

        }
        if (_isPaintRollerActive)
        {
            _isPaintRollerActive = false;
            paintRollerObject.SetActive(_isPaintRollerActive);

        }
        if (_isGarbageBagActive)
        {
            _isGarbageBagActive = false;
            garbageBagObject.SetActive(_isGarbageBagActive);

        }
        if (_isFreshSprayActive)
        {

            _isFreshSprayActive = false;
            freshSprayObject.SetActive(_isFreshSprayActive);
        }
        if (_isClubActive)
        {


            _isClubActive = false;
            clubObject.SetActive(_isClubActive);
        }

        // Leaving marker mode must undo what Action_Marker set. That means ending the external
        // camera animation, unlocking camera and movement, and relocking and hiding the cursor.
        // Skipping any of these would leave the player frozen or the cursor free.
        if (_isMarkerModeActive)
        {
            _isMarkerModeActive = false;
            markerObject.SetActive(_isMarkerModeActive);
            Camera.main.GetComponent<MouseLook>().setCameraExternalAnimationEnd();
            MainSystemController.MainController._MouseLook.LockCameraStatic(false);
            MainSystemController.MainController._MouseLook.LockPlayerMovement(false);

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

        }

        // Same camera, movement and cursor restore as marker mode. Interaction mode has no model
        // to hide here, and the held item is not reparented back by this method.
        if (_isInteractionModeActive)
        {
            _isInteractionModeActive = false;


            Camera.main.GetComponent<MouseLook>().setCameraExternalAnimationEnd();
            MainSystemController.MainController._MouseLook.LockCameraStatic(false);
            MainSystemController.MainController._MouseLook.LockPlayerMovement(false);

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;


        }
    }

    /// <summary>
    /// status is the broom's current state, and the stored result is its inverse:
    /// Action_Broom(false) takes it out, Action_Broom(true) puts it away. Without ownership it
    /// shows a 2 s toast. While paused or interacting it shows a 1 s toast instead. Taking it out
    /// also turns the camera to look straight down at the ground.
    /// </summary>
    public void Action_Broom(bool status)
    {
        if (isGotBroom)
        {
            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting )
            {
                // Runs before the toggle, so any other tool or mode is closed first. Calling with
                // false while the broom is already out ends with it out again.
                DisableAllActions();

                if (status == false)
                {
                    Camera.main.GetComponent<MouseLook>().CameraDirector(MouseLook.CamMovementType.lookAt_Ground_DirectDown);
                }
                status = !status;
                _isBroomActive = status;
                broomObject.SetActive(status);
            }
            else
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);
        }
        else
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2f, false, true);
    }

    /// <summary>
    /// Same toggle rules as Action_Broom. Taking the roller out points the camera at the centre
    /// instead of the ground.
    /// </summary>
    public void Action_PaintingBrush(bool status)
    {
        if (isGotPaintingRoller)
        {
            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting)
            {
                DisableAllActions();
                if (status == false)
                {
                    Camera.main.GetComponent<MouseLook>().CameraDirector(MouseLook.CamMovementType.lookAt_Center);
                }
                status = !status;
                _isPaintRollerActive = status;
                paintRollerObject.SetActive(_isPaintRollerActive);
            }
            else
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);
        }
        else
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2f, false, true);
    }

    /// <summary>
    /// Same toggle rules as Action_Broom, including the downward camera when the bag is taken out.
    /// </summary>
    public void Action_GarbageBag(bool status)
    {
        if (isGotGarbageBag)
        {

            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting)
            {
                DisableAllActions();

                if (status == false)
                {
                    Camera.main.GetComponent<MouseLook>().CameraDirector(MouseLook.CamMovementType.lookAt_Ground_DirectDown);
                }

                status = !status;
                _isGarbageBagActive = status;
                garbageBagObject.SetActive(_isGarbageBagActive);
            }
            else
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);

        }
        else
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2f, false, true);
    }

    /// <summary>
    /// Same toggle rules as the other tools, with the camera centred. On take-out it also forces
    /// the spray model into its released look. It plays the "SprayShake" sound through the RPC
    /// helper while freshSprayDuration is above zero.
    /// </summary>
    public void Action_FreshSpray(bool status)
    {
        if (isGotFreshSpray)
        {

            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting)
            {
                DisableAllActions();
                if (status == false)
                {
                    Camera.main.GetComponent<MouseLook>().CameraDirector(MouseLook.CamMovementType.lookAt_Center);
                }
                status = !status;
                _isFreshSprayActive = status;
                freshSprayObject.SetActive(_isFreshSprayActive);
                if (status)
                {
                    // Resets the visuals so a spray put away mid-press does not reappear in the
                    // pressed pose.
                    if (freshSprayObject.GetComponent<FreshSpray>().freshSprayReleasedObject.activeInHierarchy == false)
                        freshSprayObject.GetComponent<FreshSpray>().freshSprayReleasedObject.SetActive(true);
                    if (freshSprayObject.GetComponent<FreshSpray>().freshSprayPressedObject.activeInHierarchy == true)
                        freshSprayObject.GetComponent<FreshSpray>().freshSprayPressedObject.SetActive(false);
                    if(freshSprayDuration>0)
                    {
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("SprayShake", 1.0f);
                    }

                }
            }
            else
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);
        }
        else
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2f, false, true);
    }

    /// <summary>
    /// Same toggle rules as the other tools, with the camera centred. Here both refusal cases show
    /// a 1 s toast.
    /// </summary>
    public void Action_Club(bool status)
    {
        if (isGotClub)
        {

            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting)
            {
                DisableAllActions();

                if (status == false)
                {
                    Camera.main.GetComponent<MouseLook>().CameraDirector(MouseLook.CamMovementType.lookAt_Center);
                }
                status = !status;
                _isClubActive = status;
                clubObject.SetActive(_isClubActive);
            }
            else
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);
        }
        else
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, false, true);
    }


    #endregion

    #region Marker

    /// <summary>
    /// This maps cup size to an index in the hold-object arrays. Unknown sizes fall back to 0, the
    /// short slot.
    /// </summary>
    public int CupIndex(CupSize size)
    {
        if (size == CupSize.shortCup)
        {
            return 0;
        }
        else if (size == CupSize.tallCup)
        {
            return 1;
        }
        else if (size == CupSize.grandeCup)
        {
            return 2;
        }
        else if (size == CupSize.ventiCup)
        {
            return 3;
        }

        return 0;

    }

    /// <summary>
    /// Toggles cup-name marking for the held cup, with status as the current state. It requires a
    /// marker, a held item of type cup, and no pause menu or ongoing interaction. Each refusal
    /// shows its own localized toast. Opening locks camera and movement and moves the cup to its
    /// size slot. Closing returns the cup to the right-hand pick point and raises
    /// "name_function_close".
    /// </summary>
    public void Action_Marker(bool status, bool isHotCoffee, int cupSize)
    {
        if (isGotMarker)
        {
            if (MainSystemController.MainController.pickupManager.pickedItem != null && MainSystemController.MainController.pickupManager.pickedItem._type == interactableType.cup)
            {
                if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.interactionController.IsInteracting)
                {
                    DisableAllActions();


                    // Opening centres the camera. Closing ends the external camera animation that
                    // opening started.
                    if (status == false)
                    {
                        Camera.main.GetComponent<MouseLook>()._LookAt_Center();
                    }
                    else
                    {
                        Camera.main.GetComponent<MouseLook>().setCameraExternalAnimationEnd();
                    }

                    if (status == false)
                    {
                        markerObject.transform.localPosition = markerStartPosition.transform.localPosition;
                    }

                    // Opening passes true, which locks the camera and player movement. Closing
                    // passes false, which releases both.
                    MainSystemController.MainController._MouseLook.LockCameraStatic(!status);
                    MainSystemController.MainController._MouseLook.LockPlayerMovement(!status);

                    if (!status)
                    {
                        if (MainSystemController.MainController.pickupManager.pickedItem != null)
                        {
                            // SetParent with worldPositionStays keeps the world pose. Restoring
                            // the old localScale then gives the cup the same scale relative to its
                            // new parent as it had before. The held cup must carry a Container for
                            // the slot lookup.
                            Vector3 oldScale;
                            oldScale = MainSystemController.MainController.pickupManager.pickedItem.transform.localScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.SetParent(hotCoffeeHoldObjects[CupIndex(MainSystemController.MainController.pickupManager.pickedItem.GetComponent<Container>().cupSize)].transform,true);
                            MainSystemController.MainController.pickupManager.pickedItem.transform.localScale = oldScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.rotation = Quaternion.Euler(0, 0, 0);
                            // Kills any running placement tween before starting a new one, so two
                            // tweens never drive the same transform. The move takes
                            // itemPickAnimTime × 1.75 and eases in towards the slot.
                            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
                            MainSystemController.MainController.pickupManager.itemPlaceTween = MainSystemController.MainController.pickupManager.pickedItem.transform.DOLocalMove(Vector3.zero, MainSystemController.MainController.pickupManager.itemPickAnimTime * 1.75f).SetEase(Ease.InQuad);
                        }

                    }
                    else
                    {
                        if (MainSystemController.MainController.pickupManager.pickedItem != null)
                        {
                            Vector3 oldScale;
                            oldScale = MainSystemController.MainController.pickupManager.pickedItem.transform.localScale;
                            // Reverse of the opening move: back under the right-hand pick point,
                            // easing out. The same tween field is reused, so the kill above still
                            // applies.
                            MainSystemController.MainController.pickupManager.pickedItem.transform.SetParent(MainSystemController.MainController._animationController.pickPoint_Right.transform, true);
                            MainSystemController.MainController.pickupManager.pickedItem.transform.localScale = oldScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.rotation = Quaternion.Euler(0, 0, 0);
                            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
                            MainSystemController.MainController.pickupManager.itemPlaceTween = MainSystemController.MainController.pickupManager.pickedItem.transform.DOLocalMove(Vector3.zero, MainSystemController.MainController.pickupManager.itemPickAnimTime * 1.75f).SetEase(Ease.OutQuad);
                        }
                    }
                    // The mode flag, the close event and the marker model all follow the inverted
                    // state. The event fires only when marker mode ends.
                    status = !status;
                    _isMarkerModeActive = status;
                    if (!_isMarkerModeActive)
                    {
                        CustomEventSystem.TriggerCustomEvent("name_function_close");
                    }
                    markerObject.SetActive(_isMarkerModeActive);

                }
                else
                {
                    // The localized string may load asynchronously. When the handle is already
                    // done, the toast shows at once. Otherwise it shows from the Completed
                    // callback, so it shows exactly once either way.
                    AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ThisActionNotAvailableRightNow");


                    if (nameOp.IsDone)
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                    }
                    else
                    {
                        nameOp.Completed += (AsyncOperationHandle<string> o) =>
                        {
                            ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                        };
                    }
                }
            }
            else
            {
                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "HoldACupFirst");


                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                }
                else
                {
                    nameOp.Completed += (AsyncOperationHandle<string> o) =>
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                    };
                }
            }

        }
        else
        {
            // Without a marker, only a request to open shows "BuyAMarkerFirst". A request to close
            // is ignored silently.
            if (!status)
            {
                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "BuyAMarkerFirst");


                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                }
                else
                {
                    nameOp.Completed += (AsyncOperationHandle<string> o) =>
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                    };
                }
            }
        }


    }
    #endregion

    #region InteractionMode
    /// <summary>
    /// Toggles interaction mode for the held item, with status as the current state. Unlike the
    /// tools, it is blocked only by the pause menu, not by IsInteracting. With isCompleted, it
    /// announces completion and resets the machine's moving parts before the toggle. The held item
    /// moves to interactionHoldObjects[0] on open and back to the right-hand pick point on close.
    /// </summary>
    public void Action_Interaction(bool status, bool isCompleted = false, InventoryItem beforeItem = null, InventoryItem afterItem = null)
    {
        if (isGotInteractionMode)
        {

            if (MainSystemController.MainController.pickupManager.pickedItem != null )
            {
                

                if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
                {
                    DisableAllActions();

                    if (status == false)
                    {
                        Camera.main.GetComponent<MouseLook>()._LookAt_Center();
                    }
                    else
                    {
                        Camera.main.GetComponent<MouseLook>().setCameraExternalAnimationEnd();
                    }

                    if (isCompleted)
                    {
                        // With both items given, it shows the completion toast plus two item
                        // toasts, prefixed " - " for the item used up and " + " for the result.
                        // Otherwise it shows a single completion toast.
                        if (beforeItem != null && afterItem != null)
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ProgressCompleted", 2.5f, isCompleted, false);
                            ToastMessageSystem.SendInfoWithTranslation("Items", beforeItem.getName(), 3f, false, true, false, true, " - ");
                            ToastMessageSystem.SendInfoWithTranslation("Items", afterItem.getName(), 3f, false, true, true, true, " + ");

                        }
                        else
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ProgressCompleted", 2.5f, isCompleted, true, true, false, "");
                        }

                        // Each reset applies only when the held item has that component and the
                        // part it expects. The frother's press is looked up on
                        // machineAnimations[0], so that array must not be empty for a frother.
                        if (MainSystemController.MainController.pickupManager.pickedItem != null)
                        {
                            if (MainSystemController.MainController.pickupManager.pickedItem.GetComponent<HandFrother>() != null && MainSystemController.MainController.pickupManager.pickedItem.GetComponent<HandFrother>().machineAnimations[0].GetComponent<HandFrotherPress>() != null)
                            {
                                MainSystemController.MainController.pickupManager.pickedItem.GetComponent<HandFrother>().machineAnimations[0].GetComponent<HandFrotherPress>().ResetHandFrotherPress();
                            }

                            if (MainSystemController.MainController.pickupManager.pickedItem.GetComponent<WhipCreamer>() != null && MainSystemController.MainController.pickupManager.pickedItem.GetComponent<WhipCreamer>().shakerObject.GetComponent<HandMachine_Shaker>() != null)
                            {
                                MainSystemController.MainController.pickupManager.pickedItem.GetComponent<WhipCreamer>().shakerObject.GetComponent<HandMachine_Shaker>().ResetShaker();
                            }

                            if (MainSystemController.MainController.pickupManager.pickedItem.GetComponent<ShakerFunction>() != null && MainSystemController.MainController.pickupManager.pickedItem.GetComponent<ShakerFunction>().shakerObject.GetComponent<HandMachine_Shaker>() != null)
                            {
                                MainSystemController.MainController.pickupManager.pickedItem.GetComponent<ShakerFunction>().shakerObject.GetComponent<HandMachine_Shaker>().ResetShaker();
                            }

                        }
                    }


                    // Same reparent and tween steps as Action_Marker, but the target is
                    // interactionHoldObjects[0] instead of a cup-size slot.
                    if (status == false)
                    {
                        if (MainSystemController.MainController.pickupManager.pickedItem != null)
                        {
                            Vector3 oldScale;
                            oldScale = MainSystemController.MainController.pickupManager.pickedItem.transform.localScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.SetParent(interactionHoldObjects[0].transform, true);
                            MainSystemController.MainController.pickupManager.pickedItem.transform.localScale = oldScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.rotation = Quaternion.Euler(0, 0, 0);
                            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
                            MainSystemController.MainController.pickupManager.itemPlaceTween = MainSystemController.MainController.pickupManager.pickedItem.transform.DOLocalMove(Vector3.zero, MainSystemController.MainController.pickupManager.itemPickAnimTime * 1.75f).SetEase(Ease.InQuad);
                        }

                    }
                    else
                    {
                        if (MainSystemController.MainController.pickupManager.pickedItem != null)
                        {
                            Vector3 oldScale;
                            oldScale = MainSystemController.MainController.pickupManager.pickedItem.transform.localScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.SetParent(MainSystemController.MainController._animationController.pickPoint_Right.transform, true);
                            MainSystemController.MainController.pickupManager.pickedItem.transform.localScale = oldScale;
                            MainSystemController.MainController.pickupManager.pickedItem.transform.rotation = Quaternion.Euler(0, 0, 0);
                            MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
                            MainSystemController.MainController.pickupManager.itemPlaceTween = MainSystemController.MainController.pickupManager.pickedItem.transform.DOLocalMove(Vector3.zero, MainSystemController.MainController.pickupManager.itemPickAnimTime*1.75f).SetEase(Ease.OutQuad);
                        }
                    }

                    // DisableAllActions above already cleared this flag when it was set. This line
                    // stores the inverted state.
                    status = !status;
                    _isInteractionModeActive = status;
                }
                else
                {
                    AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ThisActionNotAvailableRightNow");


                    if (nameOp.IsDone)
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                    }
                    else
                    {
                        nameOp.Completed += (AsyncOperationHandle<string> o) =>
                        {
                            ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                        };
                    }
                }
            }
            else
            {
                // With empty hands, both opening and closing requests show
                // "InteractionModeNotAvailable".
                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "InteractionModeNotAvailable");


                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                }
                else
                {
                    nameOp.Completed += (AsyncOperationHandle<string> o) =>
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                    };
                }
            }
        }
        else
        {
            // When interaction mode is not allowed, only an open request shows the toast.
            if (!status)
            {
                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "InteractionModeNotAvailable");


                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);

                }
                else
                {
                    nameOp.Completed += (AsyncOperationHandle<string> o) =>
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                    };
                }
            }
        }
    }
    #endregion



    /// <summary>
    /// Adds val to the fill and plays dust every call, and shows the garbage load once the fill
    /// reaches 1. Past capacity, it drops a garbage bag at the spawn point, plays "TrashFall" and
    /// empties the bag. Example with capacity 6: unit calls spawn on the seventh call (fill 7). A
    /// fill of 5 plus val 3 gives 8, which spawns and resets to 0, discarding the extra.
    /// </summary>
    public void IncreaseGarbageBagFill(int val)
    {
        garbageBagFill += val;
        // Reaches the bag through the shared controller reference, which points back to this
        // instance once Awake has run.
        MainSystemController.MainController.utilityController.garbageBagObject.GetComponent<GarbageBag>().PlayDustParticle();
        if (garbageBagFill >= 1)
        {
            MainSystemController.MainController.utilityController.garbageBagObject.GetComponent<GarbageBag>().garbageLoad.SetActive(true);
        }
        if (garbageBagFill > garbageBagCapacity)
        {
            MainSystemController.MainController.cleaningController.CreateDirt(MainSystemController.MainController.utilityController.garbageBagObject.GetComponent<GarbageBag>().plasticGarbageBagSpawnPoint.position, Quaternion.Euler(new Vector3(0, 0, 0)), DirtType.garbageBag);
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("TrashFall", 1.0f);
            garbageBagFill = 0;
            MainSystemController.MainController.utilityController.garbageBagObject.GetComponent<GarbageBag>().garbageLoad.SetActive(false);
        }


    }

    /// <summary>
    /// Records whether a melee attack is in progress.
    /// </summary>
    public void MeleeAttackStatusUpdate(bool _status)
    {
        isMeleeAttacking = _status;
    }

    /// <summary>
    /// True only when the pause menu, radial menu, inventory, every popup and the tablet are all
    /// closed. These are the same blockers as the club swing, without its timing checks.
    /// </summary>
    public bool GetInteractionStatus()
    {
        if(!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen && !MainSystemController.MainController.utilityController.isTabletEnable)
        {
            return true;
        }
        return false;
    }
}
