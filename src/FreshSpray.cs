/*
 * Drives a held spray item from the Interaction input. While the button is held and no menu, popup
 * or tablet is open, it shows the pressed model and counts down the shared freshSprayDuration.
 * When the count is used up, it ends the item, shows a localized toast and plays a sound.
 * Releasing the button brings back the released model. The state it reads and changes lives on the
 * utility controller reached through MainSystemController.MainController. This class keeps only
 * its own drain timer.
 */
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

public class FreshSpray : MonoBehaviour
{
    /// <summary>
    /// Seconds between drain steps. At 0.05 s the duration drops by up to about 20 per second while
    /// held, with at most one step per frame.
    /// </summary>
    float freshSprayPowerFrazzlingFrequency=0.05f;
    DG.Tweening.Tween t1;
    float lastFreshTime;
    float lastfreshSprayPowerDecreaseTime;
    public GameObject freshSprayReleasedObject;
    public GameObject freshSprayPressedObject;
    public GameObject sprayParticle;
    void Awake()
    {
        
    }

    void Start()
    {
    }

    void Update()
    {
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed())
        {
            // Every listed popup flag must be false. The 0.1 s check against
            // lastRadialActivationTime keeps the spray from acting just after the radial menu was
            // used.
            if (MainSystemController.MainController.utilityController._isFreshSprayActive == true && (MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement==false && MainSystemController.MainController.utilityController.isInventoryOpen==false && MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen==false && MainSystemController.MainController.utilityController.isAchievementsPopupOpen==false && MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen==false && MainSystemController.MainController.utilityController.isSleepSavePopupOpen==false && MainSystemController.MainController.utilityController.isShelfPopupOpen==false && MainSystemController.MainController.utilityController.isTabletEnable==false && Time.time - MainSystemController.MainController._gameUIController._radialMenuController.lastRadialActivationTime>=0.1f))
            {
                // A duration at or below zero ends the item. Action_FreshSpray is called with the
                // current active flag, isGotFreshSpray is cleared so the drain check below stops,
                // and the duration is clamped to 0.
                if (MainSystemController.MainController.utilityController.freshSprayDuration <= 0)
                {
                    MainSystemController.MainController.utilityController.Action_FreshSpray(MainSystemController.MainController.utilityController._isFreshSprayActive);
                    MainSystemController.MainController.utilityController.isGotFreshSpray = false;
                    MainSystemController.MainController.utilityController.freshSprayDuration = 0;
                    
                    var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ItemDurationOver");
                    // The localized string may already be loaded; if not, the toast is sent from
                    // the Completed callback once it finishes.
                    if (nameOp.IsDone)
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                    }
                    else
                    {
                        nameOp.Completed += (AsyncOperationHandle<string> o) => {
                            ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
                        };
                    }

                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BrokenUtilitySound",1);
                }
                else if (MainSystemController.MainController.utilityController.freshSprayDuration > 0)
                {
    
                    // Only one object changes per frame: when the pressed model had to be shown,
                    // hiding the released model waits for the next held frame.
                    if (freshSprayPressedObject.activeInHierarchy == false)
                    {
                        freshSprayPressedObject.SetActive(true);
                    }
                    else if (freshSprayReleasedObject.activeInHierarchy == true)
                    {
                        freshSprayReleasedObject.SetActive(false);
                    }
                    


                }


                // lastfreshSprayPowerDecreaseTime starts at 0, so the first held frame drains one
                // step at once, and later steps wait freshSprayPowerFrazzlingFrequency seconds.
                if (Time.time-lastfreshSprayPowerDecreaseTime>=freshSprayPowerFrazzlingFrequency && MainSystemController.MainController.utilityController.freshSprayDuration>=0 && MainSystemController.MainController.utilityController.isGotFreshSpray==true)
                {
                     MainSystemController.MainController.utilityController.freshSprayDuration = MainSystemController.MainController.utilityController.freshSprayDuration - 1;
                     lastfreshSprayPowerDecreaseTime=Time.time;
                }
            }
        }
        else
        {
            // WasReleasedThisFrame is true only on the frame the button goes up, so the models
            // swap back once per release, even while a popup is open.
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasReleasedThisFrame())
            {
                if (freshSprayReleasedObject.activeInHierarchy == false)
                {
                    freshSprayReleasedObject.SetActive(true);
                }

                if (freshSprayPressedObject.activeInHierarchy == true)
                {
                    freshSprayPressedObject.SetActive(false);
                }
            }
        }
    }
}
