/*
 * Opens and closes five modal panels: coffee recipes, recipe detail, achievements, sleep/save and
 * shelf. Each open shows the shared black backdrop and sets isPopupCanvasOpen plus a
 * panel-specific flag on utilityController. It then scales the panel from zero to one over 0.25s,
 * locks camera and movement, and plays a sound through the animation controller's RPC. Each close
 * clears the flags, hides the panel, unlocks input, plays "ItemHandle" and hides the backdrop. The
 * backdrop and isPopupCanvasOpen are shared, so closing any panel clears both regardless of other
 * panels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CafeCanvas;
using static MainSystemController;

public class PopupCanvasUIController : MonoBehaviour
{
    public GameObject coffeeRecipesPanel;
    public ScrollRect coffeeRecipesScroll;
    public GameObject coffeeRecipesDetailPanel;
    public GameObject achievementsRecipesPanel;
    public GameObject sleepSavePanel;
    public GameObject shelfPanel;

    Tween coffeeRecipeTween;
    Tween coffeeRecipeDetailTween;
    Tween achTween;
    Tween sleepSaveTween;
    Tween shelfTween;
    public GameObject squareBlackBG;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Open()
    {
        
    }

    //COFFEE RECIPE POPUP
    public void OpenCoffeeRecipes()
    {
        squareBlackBG.SetActive(true);
        MainController.utilityController.isPopupCanvasOpen = true;
        MainController.utilityController.isCoffeeRecipesPopupOpen = true;
        coffeeRecipesPanel.gameObject.SetActive(true);
        // Killing the previous tween without completing it stops a quick reopen from fighting an
        // unfinished scale-up. It also keeps that tween's OnComplete from firing.
        coffeeRecipeTween.Kill(false);
        // Scrolling stays off while the panel grows and is turned back on only when the scale
        // tween finishes.
        coffeeRecipesScroll.enabled = false;
        coffeeRecipesPanel.transform.localScale = Vector3.zero;
        coffeeRecipeTween = coffeeRecipesPanel.transform.DOScale(1, .25f).OnComplete(() =>
        {
            coffeeRecipesScroll.enabled = true;
        }
        );
        MainController._MouseLook.LockCameraStatic(true);
        MainController._MouseLook.LockPlayerMovement(true);
        MainController._animationController._Controller.playCustomSoundRPC("RecipeBookOpen", 1);
    }

    /// <summary>
    /// Only when isCompletelyClosed is true is "recipe_book_close" sent to quests through
    /// CustomEventSystem. A false value just hides the book without that event.
    /// </summary>
    public void CloseCoffeeRecipes(bool isCompletelyClosed=false)
    {
        if (isCompletelyClosed)
        {
            CustomEventSystem.TriggerCustomEvent("recipe_book_close");
        }

        MainController.utilityController.isPopupCanvasOpen = false;
        MainController.utilityController.isCoffeeRecipesPopupOpen = false;

        coffeeRecipesPanel.gameObject.SetActive(false);

        MainController._MouseLook.LockCameraStatic(false);
        MainController._MouseLook.LockPlayerMovement(false);

        MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1);

        squareBlackBG.SetActive(false);
    }

    public void OpenCoffeeRecipesDetail()
    {
        squareBlackBG.SetActive(true);
        MainController.utilityController.isPopupCanvasOpen = true;
        MainController.utilityController.isCoffeeRecipesDetailPopupOpen = true;
        coffeeRecipesDetailPanel.gameObject.SetActive(true);
        coffeeRecipeDetailTween.Kill(false);
        coffeeRecipesDetailPanel.transform.localScale = Vector3.zero;
        coffeeRecipeDetailTween = coffeeRecipesDetailPanel.transform.DOScale(1, .25f);
        MainController._MouseLook.LockCameraStatic(true);
        MainController._MouseLook.LockPlayerMovement(true);
        MainController._animationController._Controller.playCustomSoundRPC("RecipeBookOpen", 1);
    }

    public void CloseCoffeeRecipesDetail()
    {
        MainController.utilityController.isPopupCanvasOpen = false;
        MainController.utilityController.isCoffeeRecipesDetailPopupOpen = false;

        // The sticky note is generated before the panel is deactivated. This requires a
        // RecipeDetails component on the detail panel itself.
        coffeeRecipesDetailPanel.GetComponent<RecipeDetails>().GenerateStickyNote();

        coffeeRecipesDetailPanel.gameObject.SetActive(false);

        MainController._MouseLook.LockCameraStatic(false);
        MainController._MouseLook.LockPlayerMovement(false);

        MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1);
        squareBlackBG.SetActive(false);
        // Closing the detail view returns to the recipe list. OpenCoffeeRecipes sets the backdrop,
        // isPopupCanvasOpen and the input locks again right after they were cleared. Its
        // "RecipeBookOpen" sound follows the "ItemHandle" sound played above.
        OpenCoffeeRecipes();

    }

    public void OpenAchievements()
    {
        squareBlackBG.SetActive(true);
        MainController.utilityController.isPopupCanvasOpen = true;
        MainController.utilityController.isAchievementsPopupOpen = true;
        achievementsRecipesPanel.gameObject.SetActive(true);
        achTween.Kill(false);
        achievementsRecipesPanel.transform.localScale = Vector3.zero;
        achTween = achievementsRecipesPanel.transform.DOScale(1, .25f);
        MainController._MouseLook.LockCameraStatic(true);
        MainController._MouseLook.LockPlayerMovement(true);
        MainController._animationController._Controller.playCustomSoundRPC("AchTabOpen", 1);
    }

    public void CloseAchievements()
    {
        MainController.utilityController.isPopupCanvasOpen = false;
        MainController.utilityController.isAchievementsPopupOpen = false;

        achievementsRecipesPanel.gameObject.SetActive(false);

        MainController._MouseLook.LockCameraStatic(false);
        MainController._MouseLook.LockPlayerMovement(false);

        MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1);
        squareBlackBG.SetActive(false);
        // Only the achievements close re-enables the cafe canvas afterwards.
        MainController._gameUIController.cafeCanvasController.EnableCanvas();
    }

    public void OpenSleepSave()
    {
        squareBlackBG.SetActive(true);
        MainController.utilityController.isPopupCanvasOpen = true;
        MainController.utilityController.isSleepSavePopupOpen = true;
        sleepSavePanel.gameObject.SetActive(true);
        sleepSaveTween.Kill(false);
        sleepSavePanel.transform.localScale = Vector3.zero;
        sleepSaveTween = sleepSavePanel.transform.DOScale(1, .25f);
        MainController._MouseLook.LockCameraStatic(true);
        MainController._MouseLook.LockPlayerMovement(true);
        // Sleep/save reuses the "BackpackOpen" sound, as the shelf does below.
        MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1);
    }

    public void CloseSleepSave()
    {
        MainController.utilityController.isPopupCanvasOpen = false;
        MainController.utilityController.isSleepSavePopupOpen = false;
        sleepSavePanel.gameObject.SetActive(false);

        MainController._MouseLook.LockCameraStatic(false);
        MainController._MouseLook.LockPlayerMovement(false);

        MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1);
        squareBlackBG.SetActive(false);
    }

    public void OpenShelf()
    {
        squareBlackBG.SetActive(true);
        MainController.utilityController.isPopupCanvasOpen = true;
        MainController.utilityController.isShelfPopupOpen = true;
        shelfPanel.gameObject.SetActive(true);
        shelfTween.Kill(false);
        shelfPanel.transform.localScale = Vector3.zero;
        shelfTween = shelfPanel.transform.DOScale(1, .25f);
        MainController._MouseLook.LockCameraStatic(true);
        MainController._MouseLook.LockPlayerMovement(true);
        MainController._animationController._Controller.playCustomSoundRPC("BackpackOpen", 1);
    }

    public void CloseShelf()
    {
        MainController.utilityController.isPopupCanvasOpen = false;
        MainController.utilityController.isShelfPopupOpen = false;

        shelfPanel.gameObject.SetActive(false);

        MainController._MouseLook.LockCameraStatic(false);
        MainController._MouseLook.LockPlayerMovement(false);
        
        MainController._animationController._Controller.playCustomSoundRPC("ItemHandle", 1);
        squareBlackBG.SetActive(false);
    }
}
