/*
 * Displays what ToastMessageSystem hands it, one notification at a time per channel, and registers
 * itself with that system in Awake. Each post method marks its channel busy, shows the content and
 * starts a coroutine. The coroutine waits, frees the channel and asks the system for the next
 * queued entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ToastUI : MonoBehaviour
{
    public AchGainNotif achGainNotif;
    public InfoUI infoUI;

    public GameObject toastObject;
    public TMP_Text toastTest;

    /// <summary>
    /// The system checks these flags before posting: true means a post shows at once, and false
    /// means it is queued.
    /// </summary>
    bool isReady = true;
    bool isNewReady = true;
    bool isAchiReady = true;
    bool isRecipeReady = true;

    void Awake()
    {
        ToastMessageSystem.initialize(this, infoUI);
    }

    public void postToastMessage(toastMessage _message)
    {
        isReady = false;
        toastTest.text = _message._msg;
        toastObject.SetActive(true);

        StartCoroutine(toastWait(_message._duration));
    }

    public bool isUIReady()
    {
        return isReady;
    }

    IEnumerator toastWait(float _duration)
    {
        yield return new WaitForSeconds(_duration);
        toastObject.SetActive(false);
        // The slot is freed before the next item is posted, so posting it takes the slot again.
        isReady = true;
        ToastMessageSystem.nextQueueItem();
    }

    /// <summary>
    /// Achievement and recipe notices hold their slot for a fixed 3 seconds, while a toast uses its
    /// own message's duration.
    /// </summary>
    public void postAchiMessage(achiMessage _message)
    {
        isAchiReady = false;
        achGainNotif.SendNotificationAchievement(_message._ach);

        StartCoroutine(achiWait(3f));
    }

    public bool isAchiUIReady()
    {
        return isAchiReady;
    }

    IEnumerator achiWait(float _duration)
    {
        yield return new WaitForSeconds(_duration);
        isAchiReady = true;
        ToastMessageSystem.nextAchiQueueItem();
    }

    public void postRecipeMessage(recipeMessage _message)
    {
        isRecipeReady = false;
        achGainNotif.SendNotificationRecipe(_message._recipe);

        StartCoroutine(recipeWait(3f));
    }

    public bool isRecipeUIReady()
    {
        return isRecipeReady;
    }

    IEnumerator recipeWait(float _duration)
    {
        yield return new WaitForSeconds(_duration);
        isRecipeReady = true;
        ToastMessageSystem.nextRecipeQueueItem();
    }

    /// <summary>
    /// Only isNewReady, isAchiReady and isRecipeReady are checked; the plain toast flag isReady
    /// plays no part.
    /// </summary>
    public bool isQueueEmpty()
    {
        if (isNewReady && isAchiReady && isRecipeReady) return true;
        return false;
    }
}
