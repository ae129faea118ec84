/*
 * Runs the cafe tablet canvas. Initialize prepares the tab controllers once, and EnableCanvas
 * opens the canvas on tab 0 with a scale-in tween while locking the camera and player movement.
 * Screens opened with EnableTab go onto tabMenuStack; CloseCanvas and DisableTab pop back through
 * that stack, fall back to the top-level tab stored by SetButtonIndex, and only release the player
 * once the stack is empty. Most of these transitions also refresh the review, environment upgrade,
 * cafe skill and character skill systems so the visible panels show current values.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CafeCanvasController : MonoBehaviour
{
    public SupplyTabController supplyTabController;
    public ShopTabController shopTabController;
    public DecorationTabController decorationTabController;
    public StockUIController stockUIController;
    public StaffHiringTabController staffHiringTabController;
    /// <summary>
    /// Takes only the recipes whose GetRecipeSaleStatus is true, passed in Initialize.
    /// </summary>
    public CafeCanvas.RecipeTabController recipeTabController;
    public GameObject CafeMainCanvas;
    public GameObject CafeMainTablet;
    public GameObject[] tabs;
    /// <summary>
    /// Back-navigation stack of opened sub-screens, with the most recent one last; an empty stack
    /// means the player is on a top-level tab.
    /// </summary>
    public List<GameObject> tabMenuStack = new List<GameObject>();

    /// <summary>
    /// Kept so a running open animation can be killed before a new one starts.
    /// </summary>
    private Tween cafeCanvasTween;
    /// <summary>
    /// Index into tabs that is shown again when the stack empties, so it must stay within the
    /// bounds of tabs.
    /// </summary>
    private int lastOpenedTabId;

    public TMP_Text popularityHorizontalLevelText;
    public Slider popularityHorizontalSlider;
    public void Initialize(bool fromSave)
    {
        // Stock UI is only set up on a fresh start, not when loading from a save; the other tab
        // controllers are set up either way.
        if (!fromSave)
        {
            stockUIController.Initialize();
        }
        
        decorationTabController.Initialize();
        shopTabController.Initialize();
        supplyTabController.Initialize();
        recipeTabController.Initialize(MainSystemController.MainController.cafeController.coffeeRecipeList.FindAll(r => r.GetRecipeSaleStatus()));
    }
    
    public void EnableCanvas()
    {
        // Every open starts on the first tab, whatever tab was last used, and the selected button
        // is set to the first entry of the button group to match.
        lastOpenedTabId = 0;
        CloseAllTabs();
        MainSystemController.MainController._gameUIController.cafeCanvasController.GetComponent<ButtonSelectionGroup>().selectButton(MainSystemController.MainController._gameUIController.cafeCanvasController.GetComponent<ButtonSelectionGroup>().buttonGroup[0]);
        tabs[0].SetActive(true);
        gameObject.SetActive(true);
        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);
        MainSystemController.MainController.utilityController.isTabletEnable = true;
        MainSystemController.MainController.reviewSystem.UpdateReviewSystem();
        MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
        MainSystemController.MainController.cafeSkillsController.UpdateCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController.UpdateCharacterSkillSystem();
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1f);
        // Killing the old tween before resetting the scale stops an unfinished animation from
        // fighting the new one when the canvas is reopened quickly.
        cafeCanvasTween.Kill();
        MainSystemController.MainController._gameUIController.cafeCanvasController.CafeMainCanvas.transform
            .localScale = Vector3.zero;
        // Scales from zero to full size over 0.2 seconds with an ease-out curve.
        cafeCanvasTween = MainSystemController.MainController._gameUIController.cafeCanvasController.CafeMainCanvas
            .transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
    }

    public void CloseCanvas()
    {
        // With a stack of [A, B], B is hidden and removed and A is shown again; with [A], A is
        // removed and tabs[lastOpenedTabId] is shown. The canvas itself stays open in both cases.
        if (tabMenuStack.Count > 0)
        {
            CloseAllTabs();
            tabMenuStack[tabMenuStack.Count - 1].SetActive(false);
            tabMenuStack.Remove(tabMenuStack[tabMenuStack.Count - 1]);
      
            if(tabMenuStack.Count <= 0)
                tabs[lastOpenedTabId].SetActive(true);
            else
                tabMenuStack[tabMenuStack.Count - 1].SetActive(true);
        
            MainSystemController.MainController.reviewSystem.UpdateReviewSystem();
            MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
            MainSystemController.MainController.cafeSkillsController.UpdateCafeSkillSystem();
            MainSystemController.MainController.characterSkillsController.UpdateCharacterSkillSystem();
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        }
        else
        {
            // Only with no stacked screens does closing release the camera and movement and hide
            // the canvas.
            MainSystemController.MainController._MouseLook.LockCameraStatic(false);
            MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
            MainSystemController.MainController.utilityController.isTabletEnable = false;
            MainSystemController.MainController._animationController._Controller
                .playCustomSoundRPC("BackpackOpen", 1f);
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only hides entries of tabs; screens held in tabMenuStack are not touched here.
    /// </summary>
    public void CloseAllTabs()
    {
        foreach (GameObject tab in tabs)
        {
            tab.SetActive(false);
        }
        
        MainSystemController.MainController.reviewSystem.UpdateReviewSystem();
        MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
        MainSystemController.MainController.cafeSkillsController.UpdateCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController.UpdateCharacterSkillSystem();
    }

    public void EnableTab(GameObject screen)
    {
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        CloseAllTabs();
        // The screen is pushed after the tabs are hidden, so it becomes the target of the next
        // back step.
        tabMenuStack.Add(screen);
        screen.SetActive(true);
        MainSystemController.MainController.reviewSystem.UpdateReviewSystem();
        MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
        MainSystemController.MainController.cafeSkillsController.UpdateCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController.UpdateCharacterSkillSystem();
    }

    public void DisableTab(GameObject screen)
    {
        MainSystemController.MainController.reviewSystem.UpdateReviewSystem();
        MainSystemController.MainController.environmentUpgradeSystem.UpdateEnvironmentUpgradeSystem();
        MainSystemController.MainController.cafeSkillsController.UpdateCafeSkillSystem();
        MainSystemController.MainController.characterSkillsController.UpdateCharacterSkillSystem();
        screen.SetActive(false);
        // Removes the given screen wherever it sits in the stack, then shows whichever entry is
        // now last, or the stored top-level tab if none remain.
        tabMenuStack.Remove(screen);
        if (tabMenuStack.Count <= 0)
            tabs[lastOpenedTabId].SetActive(true);
        else
            tabMenuStack[tabMenuStack.Count - 1].SetActive(true);
    }

    public void SetButtonIndex(int val)
    {
        lastOpenedTabId = val;
    }

    public void OpenAchievements()
    {
        // If sub-screens are stacked, this only steps back one screen and leaves the canvas open
        // under the achievements popup.
        CloseCanvas();
        MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().OpenAchievements();
    }
}
