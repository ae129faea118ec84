/*
 * Routes toast, info, achievement and recipe notifications from anywhere in the game to one
 * ToastUI and its InfoUI. initialize stores both references and creates the queues, so it has to
 * run first; ToastUI calls it in Awake. A send posts at once when ToastUI reports that channel
 * free, and otherwise appends to that channel's list. ToastUI's wait coroutines call the next
 * methods to post the oldest waiting entry once a slot frees. The translated variants fetch text
 * asynchronously from a string table before sending, and several calls play sounds through the
 * animation controller's RPC.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public static class ToastMessageSystem
{
    static ToastUI UISystem;
    static InfoUI _infoUI;

    /// <summary>
    /// Only sendToastMessage checks this flag. The other send methods use UISystem and the queues
    /// directly, so they also need initialize to have run.
    /// </summary>
    static bool isInitialized = false;

    static List<toastMessage> messageQueue;
    static List<newToastMessage> newMessageQueue;
    static List<achiMessage> achiMessageQueue;
    static List<recipeMessage> recipeMessageQueue;

    public static void initialize(ToastUI _UIScript, InfoUI infoUI)
    {
        UISystem = _UIScript;
        _infoUI = infoUI;
        messageQueue = new List<toastMessage>();
        newMessageQueue = new List<newToastMessage>();
        achiMessageQueue = new List<achiMessage>();
        recipeMessageQueue = new List<recipeMessage>();
        isInitialized = true;
    }

    /// <summary>
    /// Send Toast Message
    /// </summary>
    /// <param name="_msg">Message</param>
    /// <param name="_duration">Duration</param>
    /// <param name="playSound">Play toast fx sound?</param>
    public static void sendToastMessage(string _msg, float _duration = 2f, bool playSound = true)
    {
        if (isInitialized)
        {
            toastMessage newMsg = new toastMessage(_msg, _duration);
            // When the toast slot is free, the message shows at once. The sound plays only if an
            // animation controller exists and playSound is set. Otherwise the message waits in
            // messageQueue, and nextQueueItem later posts it without a sound.
            if (UISystem.isUIReady()) { UISystem.postToastMessage(newMsg); 
                if (MainSystemController.MainController._animationController != null)
                    if (playSound)
                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ToastNotification");
                    return; }
            else
             {
                messageQueue.Add(newMsg);
             }
        }
        else
        {
            Debug.LogError("Toast System Not Initialized"); }

        
    }

    /// <summary>
    /// Send Toast Message from a localization table
    /// </summary>
    /// <param name="table">Localization table</param>
    /// <param name="key">Entry key</param>
    /// <param name="duration">Duration</param>
    /// <param name="playSound">Play toast fx sound?</param>
    public static void SendToastWithTranslation(string table, string key, float duration = 2f, bool playSound = true)
    {
        // The lookup may finish synchronously. Result is read at once only when IsDone; otherwise
        // the toast is sent from Completed once the text has loaded.
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync(table, key);
        if (nameOp.IsDone)
        {
            sendToastMessage(nameOp.Result, duration, playSound);
        }
        else
        {
            nameOp.Completed += o =>
            {
                sendToastMessage(nameOp.Result, duration, playSound);
            };
        }

        if (MainSystemController.MainController._animationController != null)
            if (playSound)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ToastNotification");
    }


    /// <summary>
    /// Send Notice Message from a localization table
    /// </summary>
    /// <param name="table">Localization table</param>
    /// <param name="key">Entry key</param>
    /// <param name="duration">Duration</param>
    /// <param name="playSound">Play toast fx sound?</param>
    /// <param name="isImportant">Is it important message? Diff Color</param>
    /// <param name="isPositive">if isImportant, Is Positive or Negative?</param>
    public static void SendInfoWithTranslation(string table, string key, float duration = 5f, bool playSound = true, bool isImportant = false, bool isPositive = false, bool isCustomString = false, string customText = "")
    {
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync(table, key);
        if (nameOp.IsDone)
        {
            _infoUI.SendInfo(nameOp.Result, duration, isImportant, isPositive, isCustomString, customText);
        }
        else
        {
            nameOp.Completed += o =>
            {
                _infoUI.SendInfo(nameOp.Result, duration, isImportant, isPositive, isCustomString, customText);
            };
        }

        // The sound is chosen right away, even while the text is still loading. The else pairs
        // with if (playSound). With a controller present, playSound true plays the info sound.
        // When playSound is false and isImportant is true, isPositive picks between the positive
        // sound and the displacement sound; for example, (false, true, false) gives
        // "DisplacementSound". If both playSound and isImportant are false, no sound plays.
        if (MainSystemController.MainController._animationController != null)
            if (playSound)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("InfoToastNotification");
            else { 
            
            if (isImportant) {
                
                if(isPositive)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PositiveNotifySound");

                } else
                {
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound");

                }
            }
            }
    }

    public static void SendAchMessage(AchievementSystem.Achievement _message)
    {
        achiMessage newMsg = new achiMessage(_message);
        // Achievements have their own slot and list, separate from plain toasts, so both channels
        // run independently.
        if (UISystem.isAchiUIReady()) { UISystem.postAchiMessage(newMsg); return; }
        else
            achiMessageQueue.Add(newMsg);
    }

    public static void SendRecipeMessage(CoffeeRecipe _message)
    {
        recipeMessage newMsg = new recipeMessage(_message);
        if (UISystem.isRecipeUIReady()) { UISystem.postRecipeMessage(newMsg); return; }
        else
            recipeMessageQueue.Add(newMsg);
    }

    /// <summary>
    /// String and skill notices have no queue: if the toast slot is busy, the message is not sent.
    /// They go straight to achGainNotif and leave isReady unchanged.
    /// </summary>
    public static void SendStringMessage(string _message)
    {
        if (UISystem.isUIReady())
        {
            UISystem.achGainNotif.SendNotificationString(_message);
        }
    }

    public static void SendSkillMessage(Skill _message)
    {
        if (UISystem.isUIReady())
        {
            UISystem.achGainNotif.SendNotificationSkill(_message);
        }
    }

    /// <summary>
    /// Posts and removes the oldest queued toast, first in, first out. ToastUI calls this after a
    /// toast's time ends; an empty list does nothing.
    /// </summary>
    public static void nextQueueItem()
    {

        if (messageQueue.Count > 0)
        {
            UISystem.postToastMessage(messageQueue[0]);
            messageQueue.RemoveAt(0);
        }
    }

    public static void nextNewQueueItem()
    {

        if (messageQueue.Count > 0)
        {
            UISystem.postToastMessage(messageQueue[0]);
            messageQueue.RemoveAt(0);
        }
    }

    public static void nextAchiQueueItem()
    {

        if (achiMessageQueue.Count > 0)
        {
            UISystem.postAchiMessage(achiMessageQueue[0]);
            achiMessageQueue.RemoveAt(0);
        }
    }

    public static void nextRecipeQueueItem()
    {

        if (recipeMessageQueue.Count > 0)
        {
            UISystem.postRecipeMessage(recipeMessageQueue[0]);
            recipeMessageQueue.RemoveAt(0);
        }
    }
}

/// <summary>
/// Plain toast payload: the text, plus the number of seconds ToastUI keeps it visible.
/// </summary>
public class toastMessage
{
    public float _duration;
    public string _msg;

    public toastMessage(string msg, float duration = 2f)
    {
        _msg = msg;
        _duration = duration;
    }
}

/// <summary>
/// Holds the same settings as the parameters of SendInfoWithTranslation, from table and key through
/// to the custom text.
/// </summary>
public class newToastMessage
{
    public string _table;
    public string _key;
    public float _duration;
    public bool _playSound;
    public bool _isImportant;
    public bool _isPositive;
    public bool _isCustomString;
    public string _customText;

    public newToastMessage(string tbl, string ky, float dr = 5f, bool pls = true, bool imp = false, bool isp = false, bool ics = false, string ct = "")
    {
        _table = tbl;
        _key = ky;
        _duration = dr;
        _playSound = pls;
        _isImportant = imp;
        _isPositive = isp;
        _isCustomString = ics;
        _customText = ct;
    }
}

/// <summary>
/// Wraps an achievement so it can wait in achiMessageQueue until the achievement slot frees.
/// </summary>
public class achiMessage
{
    public AchievementSystem.Achievement _ach;

    public achiMessage(AchievementSystem.Achievement a)
    {
        _ach = a;
    }
}

public class recipeMessage
{
    public CoffeeRecipe _recipe;

    public recipeMessage(CoffeeRecipe r)
    {
        _recipe = r;
    }
}
