/*
 * Drives the survival HUD. The sliders and text show the values passed to updateSurvivalStats.
 * Each warning method turns a boolean status into one-time feedback on its rising edge: a
 * localized toast, a sound played on every client through a Photon RPC, and an icon tween. While
 * the status stays on, the feedback is graded by the value. The warning flags are state shared
 * with Update, which clears them all once 15 seconds have built up, and with the warningSounds
 * coroutine, which replays a matching sound every 50–120 seconds. initialize must run first,
 * because it sets the slider ranges and starts that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using DG.Tweening;
using UnityEngine.Rendering;

public class StatUIController : MonoBehaviour
{
    public Slider hungerSlider;
    public Slider thirstSlider;
    public Slider tirednessSlider;
    public Slider healthSlider;
    public Slider temperatureSlider;

    public TMP_Text temperatureText;
    public TMP_Text energyText;

    [Header("Comfort Setup")]
    public Slider comfortSlider;

    [Header("Warnings")]
    public GameObject temperatureUp;
    public GameObject temperatureDown;

    public Image hungerIcon;
    public Image thirstIcon;
    public Image tirednessIcon;
    public Image temperatureIcon;

    [Space]
    public Volume lowHealthVolume;

    /// <summary>
    /// Seconds added up while at least one warning flag is set; once it reaches 15, every flag is
    /// cleared.
    /// </summary>
    private float notifResetCountdown = 0.0f;

    /// <summary>
    /// Per-warning latches: each warning method acts only on a false→true or true→false change and
    /// uses its flag to tell a repeated call from a new one. tempDecreasing records which
    /// temperature arrow is showing.
    /// </summary>
    private bool tempDecreasing, isHungerWarning, isThirstWarning, isTirednessWarning, isTemperatureWarning, isHealthWarning, isSoakingWetWarning, isEnergyWarning;

    /// <summary>
    /// The limits become the slider maxima, so later values are shown relative to them. Each call
    /// starts a new warningSounds loop, so calling it twice runs two loops side by side.
    /// </summary>
    public void initialize(float hungerLimit, float thirstLimit, float tirednessLimit, float healthLimit)
    {
        hungerSlider.maxValue = hungerLimit;
        thirstSlider.maxValue = thirstLimit;
        tirednessSlider.maxValue = tirednessLimit;
        healthSlider.maxValue = healthLimit;

        StartCoroutine(warningSounds());
    }

    public void Update()
    {
        // Only the flags are cleared here. Icon colours, tweens and the volume weight stay as they
        // are, and the next call with status true takes the rising-edge branch again, repeating
        // the toast and sound.
        if (notifResetCountdown >= 15.0f)
        {
            notifResetCountdown = 0.0f;
            isHungerWarning = false;
            isThirstWarning = false;
            isTirednessWarning = false;
            isTemperatureWarning = false;
            isHealthWarning = false;
            isSoakingWetWarning = false;
            isEnergyWarning = false;
        }

        // The timer advances only while some warning is active. It is not reset when all warnings
        // turn off, so a partial count carries over to the next warning.
        if (isHungerWarning || isThirstWarning || isTirednessWarning || isTemperatureWarning || isHealthWarning || isSoakingWetWarning || isEnergyWarning) {  notifResetCountdown += Time.deltaTime; }
    }

    public void updateSurvivalStats(float _hunger, float _thirst, float _tiredness, float _health, double _temperature)
    {
        hungerSlider.value = _hunger;
        thirstSlider.value = _thirst;
        tirednessSlider.value = _tiredness;
        healthSlider.value = _health;
        temperatureSlider.value = (float)_temperature;

        // Both casts truncate toward zero, and energy is health divided by ten with integer
        // division: health 87.9 becomes 87, then "8".
        temperatureText.text = ((int)_temperature).ToString();
        energyText.text = ((int)_health / 10).ToString();
    }

    public void setTempSpeed(float rate)
    {
        // The ±0.001 dead zone keeps tiny rates from flipping the arrows, and the flag makes each
        // branch fire only when the direction changes. The flag starts false, so a first positive
        // rate changes nothing, and the arrows keep their scene state until the rate first falls
        // below -0.001.
        if(rate < -0.001 && tempDecreasing == false)
        {
            temperatureDown.SetActive(true);
            temperatureUp.SetActive(false);

            tempDecreasing = true;

        }else if(rate > 0.001 && tempDecreasing == true)
        {
            temperatureDown.SetActive(false);
            temperatureUp.SetActive(true);

            tempDecreasing = false;
        }

    }

    public void hungerWarning(bool status, float value)
    {
        // Falling edge: restore the icon colour and jump the pulse tween to its end.
        if (isHungerWarning == true && status == false)
        {
            isHungerWarning = status;
            hungerIcon.color = Color.white;

            hungerIcon.gameObject.GetComponent<DOTweenAnimation>().DOComplete();

        }
        else if (isHungerWarning == false && status == true)
        {
            // The localized lookup may already be finished. If so, the toast goes out now;
            // otherwise it is sent from the Completed callback.
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingHungry");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            // Sent to RpcTarget.All on the PhotonView of the animation controller's object, so
            // every client plays the sound.
            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "stomachRumble");

            isHungerWarning = true;
            hungerIcon.gameObject.GetComponent<DOTweenAnimation>().DOPlay();

        }
        else if (isHungerWarning == true && status == true)
        {
            // While the warning holds, the icon shifts from white toward dark red as value drops:
            // 250 gives white, 125 gives halfway, and 0 gives full red. Color32.Lerp clamps t, so
            // values above 250 stay white.
            hungerIcon.color = Color32.Lerp(Color.white, new Color32(150, 0, 0, 255), (250.0f - value) / 250.0f);
        }
    }

    public void energyWarning(bool status, float value)
    {
        // Energy has no icon, so the falling edge only clears the flag, and the rising edge only
        // toasts and plays a cough.
        if (isEnergyWarning == true && status == false)
        {
            isEnergyWarning = status;
        }
        else if (isEnergyWarning == false && status == true)
        {
            isEnergyWarning = true;
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "RanOutEnergy");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "coughSound");

        }
    }

    public void thirstWarning(bool status, float value)
    {

        // Same three-way handling as hungerWarning, using the thirst icon and the GettingThirsty
        // string.
        if (isThirstWarning == true && status == false)
        {
            isThirstWarning = status;
            thirstIcon.color = Color.white;

            thirstIcon.gameObject.GetComponent<DOTweenAnimation>().DOComplete();
        }
        else if (isThirstWarning == false && status == true)
        {
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingThirsty");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "coughSound");

            isThirstWarning = true;
            thirstIcon.gameObject.GetComponent<DOTweenAnimation>().DOPlay(); ;

        }
        else if (isThirstWarning == true && status == true)
        {
            thirstIcon.color = Color32.Lerp(Color.white, new Color32(150, 0, 0, 255), (250.0f - value) / 250.0f);
        }
    }

    public void tirednessWarning(bool status, float value)
    {
        if (isTirednessWarning == true && status == false)
        {
            isTirednessWarning = status;
            tirednessIcon.color = Color.white;

            tirednessIcon.gameObject.GetComponent<DOTweenAnimation>().DOComplete();
        }
        else if (isTirednessWarning == false && status == true)
        {
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingTired");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "yawnSound");

            isTirednessWarning = true;
            tirednessIcon.gameObject.GetComponent<DOTweenAnimation>().DOPlay(); ;

        }
        else if (isTirednessWarning == true && status == true)
        {
            tirednessIcon.color = Color32.Lerp(Color.white, new Color32(150, 0, 0, 255), (250.0f - value) / 250.0f);
        }
    }

    /// <summary>
    /// No icon and no value: the rising edge toasts GettingCold and plays shiverSounds, and the
    /// falling edge only clears the flag.
    /// </summary>
    public void temperatureWarning(bool status)
    {
        if (isTemperatureWarning == true && status == false)
        {
            isTemperatureWarning = status;
        }
        else if (isTemperatureWarning == false && status == true)
        {
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingCold");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "shiverSounds");

            isTemperatureWarning = true;
        }

    }

    /// <summary>
    /// Drives the low-health post-processing volume instead of a toast. The rising edge only sets
    /// the flag, so the weight first changes on the following call; for example, value 50 gives
    /// (250-50)/250 = 0.8. The falling edge sets the weight back to zero.
    /// </summary>
    public void healthWarning(bool status, float value)
    {
        if (isHealthWarning == true && status == false)
        {
            isHealthWarning = status;
            lowHealthVolume.weight = 0.0f;
        }
        else if (isHealthWarning == false && status == true)
        {
            isHealthWarning = true;
        }
        else if (isHealthWarning == true && status == true)
        {
            lowHealthVolume.weight = (250.0f - value) / 250.0f;
        }

    }

    /// <summary>
    /// The rising edge toasts GettingWet and plays shiverSound. This flag is not read by
    /// warningSounds.
    /// </summary>
    public void wetWarning(bool status, float value)
    {
        if (isSoakingWetWarning == true && status == false)
        {
            isSoakingWetWarning = status;
        }
        else if (isSoakingWetWarning == false && status == true)
        {
            AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingWet");

            if (nameOp.IsDone)
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
            }
            else
            {
                nameOp.Completed += (o) =>
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                };
            }

            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "shiverSound");

            isSoakingWetWarning = true;
        }
    }

    /// <summary>
    /// Self-repeating loop: after a random 50–120 second wait, it plays one sound chosen from the
    /// active warnings. It then starts a fresh instance of itself whether or not anything played,
    /// so one new wait follows each run.
    /// </summary>
    public IEnumerator warningSounds()
    {
        float waitingTime = Random.Range(50.0f, 120.0f);

        yield return new WaitForSeconds(waitingTime);

        List<string> warnings = new List<string>();

        if (isHungerWarning) { warnings.Add("stomachRumble"); }
        if (isThirstWarning) { warnings.Add("coughSound"); }
        if (isTirednessWarning) { warnings.Add("yawnSound"); }
        // Thirst and temperature both add coughSound, so when both are active a cough is twice as
        // likely as any other entry.
        if (isTemperatureWarning) { warnings.Add("coughSound"); }

        if (warnings.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the index always falls
            // inside the list.
            int rand = Random.Range(0, warnings.Count);
            MainSystemController.MainController._animationController._Controller.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, warnings[rand]);

            // Each cycle, an active temperature warning repeats its toast as well as a sound.
            if (isTemperatureWarning)
            {
                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "GettingCold");

                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                }
                else
                {
                    nameOp.Completed += (o) =>
                    {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2.0f, true);
                    };
                }
            }

            StartCoroutine(warningSounds());
        }
        else
        {
            StartCoroutine(warningSounds());
        }

    }

}
