/*
 * Drives the radial tool menu and the name-writing panel. Opening a panel locks the camera and
 * player movement, pops the panel in with a DOTween scale, and marks the radial menu as active on
 * the shared utility controller. Each tool button passes its tool's current active flag to the
 * matching utility action. Only when the player owns that tool does it close the menu, stamp
 * lastRadialActivationTime and play a sound. The close methods release the locks and clear the
 * flag, and with isClosingOnUI they pass true to the tool actions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;


public class RadialMenuController : MonoBehaviour
{
    [SerializeField]
    public GameObject mainUI;

    [SerializeField]
    public GameObject nameWritingUI;

    public GameObject NameWriteBackImage, NameWriteConfirmImage;
    public CanvasGroup radialCanvasGroup;
    private GameObject lastOpenedMenu;
    private bool toogled;

    /// <summary>
    /// Holds Time.time from the last owned-tool choice or inventory opening; it is only written in
    /// this class.
    /// </summary>
    public float lastRadialActivationTime;

    /// <summary>
    /// Kept so openMenu can kill a running pop-in before starting another; otherwise two scale
    /// tweens would fight over the same transform.
    /// </summary>
    private Tween radialMainTween, nameWritingTween;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Passes the broom's current active flag into Action_Broom. If the broom isn't owned, the menu
    /// stays open and no time or sound is recorded. The four actions below follow the same pattern
    /// for their own tools.
    /// </summary>
    public void BroomAction()
    {
        MainSystemController.MainController.utilityController.Action_Broom(MainSystemController.MainController.utilityController._isBroomActive);

        if (MainSystemController.MainController.utilityController.isGotBroom)
        {
            disableRadialMenu();

            lastRadialActivationTime = Time.time;

            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        }
    }

    public void PaintRollerAction()
    {
        MainSystemController.MainController.utilityController.Action_PaintingBrush(MainSystemController.MainController.utilityController._isPaintRollerActive);

        if (MainSystemController.MainController.utilityController.isGotPaintingRoller)
        {
            disableRadialMenu();

            lastRadialActivationTime = Time.time;
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        }
    }

    public void GarbageBinAction()
    {
        MainSystemController.MainController.utilityController.Action_GarbageBag(MainSystemController.MainController.utilityController._isGarbageBagActive);

        if (MainSystemController.MainController.utilityController.isGotGarbageBag)
        {
            disableRadialMenu();

            lastRadialActivationTime = Time.time;
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        }
    }

    public void FreshSprayAction()
    {
        MainSystemController.MainController.utilityController.Action_FreshSpray(MainSystemController.MainController.utilityController._isFreshSprayActive);

        if (MainSystemController.MainController.utilityController.isGotFreshSpray)
        {
            disableRadialMenu();

            lastRadialActivationTime = Time.time;
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        }
    }

    public void ClubAction()
    {
        MainSystemController.MainController.utilityController.Action_Club(MainSystemController.MainController.utilityController._isClubActive);

        if (MainSystemController.MainController.utilityController.isGotClub)
        {
            disableRadialMenu();

            lastRadialActivationTime = Time.time;
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        }
    }

    /// <summary>
    /// Hands over to the inventory. Each tool flagged active is passed through its action with that
    /// flag, and the club branch keys off ownership instead. Then the radial menu closes and the
    /// inventory opens.
    /// </summary>
    public void InventoryAction()
    {
        if (MainSystemController.MainController.utilityController._isBroomActive)
            MainSystemController.MainController.utilityController.Action_Broom(MainSystemController.MainController.utilityController._isBroomActive);

        if (MainSystemController.MainController.utilityController._isPaintRollerActive)
            MainSystemController.MainController.utilityController.Action_PaintingBrush(MainSystemController.MainController.utilityController._isPaintRollerActive);

        if (MainSystemController.MainController.utilityController._isGarbageBagActive)
            MainSystemController.MainController.utilityController.Action_GarbageBag(MainSystemController.MainController.utilityController._isGarbageBagActive);

        if (MainSystemController.MainController.utilityController._isFreshSprayActive)
            MainSystemController.MainController.utilityController.Action_FreshSpray(MainSystemController.MainController.utilityController._isFreshSprayActive);

        if (MainSystemController.MainController.utilityController.isGotClub)
            MainSystemController.MainController.utilityController.Action_Club(MainSystemController.MainController.utilityController.isGotClub);

        // Closing runs before the inventory opens, so the camera and movement locks set by
        // openMenu are released first.
        disableRadialMenu();
        MainSystemController.MainController._gameUIController._inventoryUIController.openInventory();

        lastRadialActivationTime = Time.time;
    }

    /// <summary>
    /// The open sound plays whether or not a marker is owned.
    /// </summary>
    public void Action_MarkerFromRadial(bool stat)
    {
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        if (MainSystemController.MainController.utilityController.isGotMarker)
        {
            // Reads the cup size of the currently picked item as an int, so this branch expects a
            // picked item carrying a Container.
            int data = (int)MainSystemController.MainController.pickupManager.pickedItem.gameObject.GetComponent<Container>().cupSize;

            // The marker action receives the inverse of stat.
            bool db = !stat;
            MainSystemController.MainController.utilityController.Action_Marker(db, true, data);
            // Closes through the accept path, which hides the panel but leaves the camera and
            // movement locks as they are.
            disableRadialNameWritingByAccept();
            return;
        }
        else
        {
            // Without a marker, a localized hint is shown for 2 seconds. The lookup may already be
            // finished, so its result is used at once when IsDone and otherwise from the Completed
            // callback.
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "BuyAMarkerFirst");
            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);

                return;
            }
            else
            {
                nameOp.Completed += op =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);

                    return;
                };
            }
        }
    }

    /// <summary>
    /// Only mainUI and nameWritingUI get the pop-in; any other object is just activated. The
    /// comparison uses the panels of the controller reached through MainController, not this
    /// instance's fields.
    /// </summary>
    public void openMenu(GameObject _lastOpenedMenu)
    {
        MainSystemController.MainController.utilityController._isRadialMenuActive = true;
        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);

        if (_lastOpenedMenu == MainSystemController.MainController._gameUIController._radialMenuController.mainUI)
        {
            // Killing first and zeroing the scale makes every open start from nothing and grow to
            // scale 2 over 0.25 s, even if a previous pop-in was midway.
            radialMainTween.Kill();
            MainSystemController.MainController._gameUIController._radialMenuController.mainUI.gameObject.transform.localScale = Vector3.zero;
            radialMainTween = MainSystemController.MainController._gameUIController._radialMenuController.mainUI.transform.DOScale(2, 0.25f);
        }
        else if (_lastOpenedMenu == MainSystemController.MainController._gameUIController._radialMenuController.nameWritingUI)
        {
            nameWritingTween.Kill();
            MainSystemController.MainController._gameUIController._radialMenuController.nameWritingUI.gameObject.transform.localScale = Vector3.zero;
            nameWritingTween = MainSystemController.MainController._gameUIController._radialMenuController.nameWritingUI.transform.DOScale(2, 0.25f);
        }

        // Remembered here; the close methods below hide their own panels directly.
        lastOpenedMenu = _lastOpenedMenu;
        _lastOpenedMenu.SetActive(true);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
    }

    /// <summary>
    /// Reverses openMenu for the main panel. With isClosingOnUI, true is passed to all five tool
    /// actions, the same value the item buttons pass when a tool is active.
    /// </summary>
    public void disableRadialMenu(bool isClosingOnUI = false)
    {
        MainSystemController.MainController.utilityController._isRadialMenuActive = false;
        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);

        mainUI.SetActive(false);

        if (isClosingOnUI)
        {
            MainSystemController.MainController.utilityController.Action_Broom(true);
            MainSystemController.MainController.utilityController.Action_PaintingBrush(true);
            MainSystemController.MainController.utilityController.Action_GarbageBag(true);
            MainSystemController.MainController.utilityController.Action_FreshSpray(true);
            MainSystemController.MainController.utilityController.Action_Club(true);
        }

        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1f);
    }

    /// <summary>
    /// Same as disableRadialMenu but for the name-writing panel; with isClosingOnUI the marker
    /// action gets true, true and a cup size of 0.
    /// </summary>
    public void disableRadialNameWriting(bool isClosingOnUI = false)
    {
        MainSystemController.MainController.utilityController._isRadialMenuActive = false;
        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);

        nameWritingUI.SetActive(false);

        if (isClosingOnUI)
        {
            MainSystemController.MainController.utilityController.Action_Marker(true, true, 0);
        }

        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1f);
    }

    /// <summary>
    /// Clears the active flag and hides the panel without touching the camera or movement locks, so
    /// whatever lock state openMenu set stays in place.
    /// </summary>
    public void disableRadialNameWritingByAccept(bool isClosingOnUI = false)
    {
        MainSystemController.MainController.utilityController._isRadialMenuActive = false;
        nameWritingUI.SetActive(false);

        if (isClosingOnUI)
        {
            MainSystemController.MainController.utilityController.Action_Marker(true, true, 0);
        }

        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1f);
    }

    public void activateSecondaryMenu()
    {

    }
}
