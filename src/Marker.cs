/*
 * Drains the marker tool's charge while the Interaction input is held in marker mode, with the
 * pause menu closed. The charge lives in the shared utility controller as markerDuration and drops
 * by one every 0.05 seconds of holding. When it reaches zero, the marker is taken away and the
 * radial menu is closed. The player then gets a localized "duration over" toast and a broken-tool
 * sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Localization.Settings;

public class Marker : MonoBehaviour
{
    private Tween t1;
    /// <summary>
    /// Seconds between charge decreases, so holding drains 20 units per second; a charge of 100
    /// lasts about five seconds. At most one unit drops per frame, so frame rates under 20 drain
    /// more slowly.
    /// </summary>
    float markerFrazzlingFrequency = 0.05f;
    float lastFreshTime;
    float lastmarkerPowerDecreaseTime;

    private void Update()
    {

        // IsPressed stays true for as long as the input is held, which is what lets the charge
        // drain continuously.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed())
        {
            if (MainSystemController.MainController.utilityController._isMarkerModeActive == true && !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
            {
                if (Time.time - MainSystemController.MainController._gameUIController._radialMenuController.lastRadialActivationTime >= 0.1f) //so we won't have conflicting inputs while opening radial menu and clicking
                {
                    // When the charge is at or below zero, it is clamped to 0 and isGotMarker is
                    // cleared. That also stops the decrease below, which requires isGotMarker.
                    if (MainSystemController.MainController.utilityController.markerDuration <= 0)
                    {
                        MainSystemController.MainController._gameUIController._radialMenuController.disableRadialNameWritingByAccept(true);

                        MainSystemController.MainController.utilityController.isGotMarker = false;
                        MainSystemController.MainController.utilityController.markerDuration = 0;
                        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ItemDurationOver");
                        if (nameOp.IsDone)
                        {
                            ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);
                        }
                        else
                        {
                            nameOp.Completed += o =>
                            {
                                ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);
                            };
                        }
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BrokenUtilitySound", 1f);
                    }
                    else if (MainSystemController.MainController.utilityController.markerDuration > 0 && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame())
                    {
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("markerSound", 1f);
                    }


                    if (Time.time - lastmarkerPowerDecreaseTime >= markerFrazzlingFrequency)
                    {
                        // Because the check is >= 0, a charge of 0 can still drop to -1. The next
                        // frame then hits the branch above and resets it to 0.
                        if (MainSystemController.MainController.utilityController.markerDuration >= 0f && MainSystemController.MainController.utilityController.isGotMarker)
                        {
                            MainSystemController.MainController.utilityController.markerDuration -= 1;
                            lastmarkerPowerDecreaseTime = Time.time;
                        }
                    }
                }

            }

        }
    }

}
