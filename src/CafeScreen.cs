/*
 * Opens the cafe computer canvas when the player interacts, as long as the tablet is not open, and
 * plays placeSound. A regular screen opens the canvas and fires the "cafe_computer_use" event; an
 * external POS stand opens straight onto tab 6 and sets that tab's staff hiring selection buttons.
 * Start fills the name label from the "CafeName" player preference.
 */
using HighlightPlus;
using UnityEngine;

public class CafeScreen : InteractableItem
{
    public GameObject screenClosedAnimation;
    public GameObject screenOpenAnimation;
    public TMPro.TMP_Text TabletCafeNameText;
    public bool isExternalPosStand = false;

    void Start()
    {
        if (TabletCafeNameText != null)
        {
            TabletCafeNameText.text = PlayerPrefs.GetString("CafeName");
        }
    }
    public override void interactObject()
    {
        if (!MainSystemController.MainController.utilityController.isTabletEnable)
        {
                MainSystemController.MainController._animationController._Controller.playCustomAudioClip(placeSound, .5f);

            if (!isExternalPosStand)
            {
                MainSystemController.MainController._gameUIController.cafeCanvasController.EnableCanvas();
                CustomEventSystem.TriggerCustomEvent("cafe_computer_use");
            }
            else
            {
                MainSystemController.MainController._gameUIController.cafeCanvasController.EnableCanvas();
                // Closing all tabs first leaves tab 6 as the only active one, and
                // SetButtonIndex(6) keeps the button row matched to it.
                MainSystemController.MainController._gameUIController.cafeCanvasController.CloseAllTabs();
                MainSystemController.MainController._gameUIController.cafeCanvasController.tabs[6].SetActive(true);
                MainSystemController.MainController._gameUIController.cafeCanvasController.SetButtonIndex(6);
                MainSystemController.MainController._gameUIController.cafeCanvasController.tabs[6].GetComponent<StaffHiringTabController>().selectionButton
                    .select();
                MainSystemController.MainController._gameUIController.cafeCanvasController.tabs[6].GetComponent<StaffHiringTabController>().nonSelectionButton
                    .deselect();
            }
        }
    }

    /// <summary>
    /// s true shows the closed screen and hides the open one; the open object is optional, the
    /// closed one must be assigned.
    /// </summary>
    public void SetPosStandActivate(bool s)
    {
        screenClosedAnimation.SetActive(s);
        if (screenOpenAnimation)
        {
            screenOpenAnimation.SetActive(!s);
        }
    }
}
