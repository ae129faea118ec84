/*
 * Runs the sleep and save buttons of the sleep panel. The player picks 0 to 12 hours with
 * IncreaseHour and DecreaseHour. SleepFunc checks the tutorial, working hours and cooldown flags
 * before starting the SleepFuncNum coroutine, which fades the screen, advances game time, clears
 * customers and reports the hours slept. SaveFunc closes the panel and saves through the menu
 * controller. Three flags guard against repeats: isSaveButtonAllowed for one second after a save,
 * isSleepingButtonAllowed for the length of a sleep, and isSleepingAllowed for a cooldown after
 * sleeping in working hours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class SleepController : MonoBehaviour
{
    Tween s;
    public GameObject sleepFader;
    public GameObject hourText;
    public int hourAmount;
    private float sleepFadeWaitTime = 0.5f;

    public bool isSleepingAllowed = true;
    public bool isSleepingButtonAllowed = true;
    public bool isSaveButtonAllowed = true;
    public float lastSleptTime;

    public void IncreaseHour()
    {

        MainSystemController.MainController._SoundSystem.ButtonClickPlay();

        // The check allows stepping up from 11 but not from 12, so 12 is the ceiling; at the cap
        // only a displacement sound plays.
        if (hourAmount <= 11)
        {
            hourAmount++;
        }
        else
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1);
        }
        hourText.GetComponent<TMP_Text>().text = hourAmount.ToString();
    }
    public void DecreaseHour()
    {
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        // Mirror of IncreaseHour, with 0 as the floor.
        if (hourAmount >= 1)
        {
            hourAmount--;
        }
        else
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1);
        }
        hourText.GetComponent<TMP_Text>().text = hourAmount.ToString();
    }

    public void SaveFunc()
    {
        if (isSaveButtonAllowed)
        {
            MainSystemController.MainController._SoundSystem.ButtonClickPlay();
            // Before the tutorial is done, saving depends on CanGameSaved; afterwards the same
            // save steps run with no further check.
            if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                if (MainSystemController.MainController.cafeController.CanGameSaved)
                {
                    Debug.Log("Save Slot");
                    MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>()
                        .sleepSavePanel.gameObject.SetActive(false);
                    MainSystemController.MainController._gameUIController.menuController.SaveUpdate(true);
                    MainSystemController.MainController._gameUIController.menuController.SaveGameUI();
                    // Cleared here and again in SaveFuncNum, which restores it after one second,
                    // so repeated clicks cannot save twice in that window.
                    isSaveButtonAllowed = false;
                    StartCoroutine("SaveFuncNum");
                }
                else
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1f, false, true);
                }
            }

            else
            {
                MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>()
                        .sleepSavePanel.gameObject.SetActive(false);
                MainSystemController.MainController._gameUIController.menuController.SaveUpdate(true);
                MainSystemController.MainController._gameUIController.menuController.SaveGameUI();
                isSaveButtonAllowed = false;
                StartCoroutine("SaveFuncNum");
            }
        }
        
    }

    public IEnumerator SaveFuncNum()
    {
        isSaveButtonAllowed = false;
        yield return new WaitForSeconds(1f);
        isSaveButtonAllowed = true;
    }


    public void SleepFunc()
    {
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();

        // This check comes before isSleepingButtonAllowed, so the tutorial toast shows even while
        // a sleep is running.
        if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1f, false, true);
            return;
        }

        if (isSleepingButtonAllowed)
        {
            // Outside working hours, any positive hour count sleeps with no cooldown; with
            // hourAmount 0 nothing happens here or in the working-hours branch.
            if (!MainSystemController.MainController.cafeController.isInCafeWorkingHours().Item1)
            {
                if (hourAmount > 0)
                {
                    print("Sleeping now.");
                    StartCoroutine("SleepFuncNum");
                    isSleepingButtonAllowed = false;
                    return;
                }
            }
            else if (isSleepingAllowed)
            {
                if (hourAmount > 0)
                {
                    print("Sleeping now.");
                    StartCoroutine("SleepFuncNum");
                    isSleepingButtonAllowed = false;
                    // Sleeping during working hours also starts the SleepingAllowNum cooldown.
                    StartCoroutine("SleepingAllowNum");
                }
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 5f, false, true);
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1);
            }
        }
        
    }

    /// <summary>
    /// Timeline with sleepFadeWaitTime 0.5: fade to black over 0.5 s, add the hours at 0.55 s,
    /// clear the queue at 1.05 s while fading back, yawn and toast at 1.3 s, and hide the fader at
    /// 1.55 s plus one frame. Customer spawning is off for the whole sleep and for 10 s after the
    /// toast.
    /// </summary>
    public IEnumerator SleepFuncNum()
    {
        lastSleptTime = Time.time;

        CustomerManager.instance.spawnActive = false;

        MainSystemController.MainController.cargoManager.ForceDeliverCargos();

        // Default used in the toast if the localized word for hour has not arrived by then, since
        // the closure reads this local when the toast is built.
        string hourTranslate = "Hour";
        AsyncOperationHandle<string> hourNameOp =
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "hour");

        if (hourNameOp.IsDone)
        {
            hourTranslate = hourNameOp.Result;
        }
        else
        {
            hourNameOp.Completed += _ =>
            {
                hourTranslate = hourNameOp.Result;
            };
        }

        sleepFader.GetComponent<CanvasGroup>().alpha = 0f;
        sleepFader.SetActive(true);
        
        // Killing the previous fade keeps two fades from driving the same CanvasGroup alpha at
        // once.
        s.Kill();
        s = sleepFader.GetComponent<CanvasGroup>().DOFade(1f, sleepFadeWaitTime).SetEase(Ease.Linear);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("snoreSound", 1);
        yield return new WaitForSeconds(sleepFadeWaitTime + 0.05f);
        MainSystemController.MainController.cafeController.TimeSystem.AddHours(hourAmount);
        yield return new WaitForSeconds(sleepFadeWaitTime);
        MainSystemController.MainController.customerManager.ClearCustomerQueue(CustomerManager.QueueClearType.Immediately);
        // Kept because hourAmount is reset before the toast is built: sleeping 3 hours shows the
        // YouSlept text, then 3, then the hour word, while the counter reads 0.
        int tempHourAmount = hourAmount;
        hourAmount = 0;
        hourText.GetComponent<TMP_Text>().text = hourAmount.ToString();

        s.Kill();
        s = sleepFader.GetComponent<CanvasGroup>().DOFade(0f, sleepFadeWaitTime).SetEase(Ease.Linear);
        
        MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().CloseSleepSave();
        yield return new WaitForSeconds(sleepFadeWaitTime / 2f);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("yawnSound", 1);
        AsyncOperationHandle<string> nameOp =
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "YouSlept");

        if (nameOp.IsDone)
        {
            ToastMessageSystem.sendToastMessage(nameOp.Result + " " + tempHourAmount + " " + hourTranslate, 2f, true);
        }
        else
        {
            nameOp.Completed += _ =>
            {
                ToastMessageSystem.sendToastMessage(nameOp.Result + " " + tempHourAmount + " " + hourTranslate,
                    2f, true);
            };
        }
        StartCoroutine("CustomerAllowedAfterSleepingNum");
        yield return new WaitForSeconds(sleepFadeWaitTime / 2f);
        sleepFader.GetComponent<CanvasGroup>().alpha = 0f;

        yield return new WaitForEndOfFrame();
        isSleepingButtonAllowed = true;
        sleepFader.SetActive(false);
        
    }

    public IEnumerator SleepingAllowNum()
    {
        isSleepingAllowed = false;

        // The cooldown is 10 s in the editor and 60 s in a build.
        if (Application.isEditor)
        {
            yield return new WaitForSeconds(10f);
        }
        else
        {
            yield return new WaitForSeconds(60f);
        }
        
        isSleepingAllowed = true;
    }

    public IEnumerator CustomerAllowedAfterSleepingNum()
    {
        // Spawning is switched back on 10 s after the sleep's toast step; it was switched off at
        // the start of SleepFuncNum.
        yield return new WaitForSeconds(10);
        CustomerManager.instance.spawnActive = true;
    }
}
