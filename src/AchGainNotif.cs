/*
 * Builds short-lived popup notifications for an achievement, recipe, skill or plain string, each
 * as a new instance of addObjPrefab under parent, so several popups can be on screen at once.
 * Every variant plays a sound and fills in text and icon. Then it runs the same animation: a 0.3s
 * scale-and-fade-in while moving from addStartPos to addEndPos, a timed hold, a rise to addUpPos,
 * and finally destroys the instance. The localized variants fetch their name asynchronously, so
 * the text can arrive after the popup is already visible.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;
using UnityEngine.ResourceManagement.AsyncOperations;
public class AchGainNotif : MonoBehaviour
{
    /// <summary>
    /// New popups are created as children of this transform, so its layout and canvas decide how
    /// they render.
    /// </summary>
    public Transform parent;
    public GameObject addObjPrefab;
    /// <summary>
    /// World positions are read when each tween is created, so addUpPos is sampled only when the
    /// hold ends, not when the notification is sent.
    /// </summary>
    public Transform addStartPos, addEndPos, addUpPos;

    /// <summary>
    /// Looks the display name up in the "Achievements" table under the achievement's name plus
    /// "_name", so a name "Foo" uses key "Foo_name".
    /// </summary>
    public void SendNotificationAchievement(AchievementSystem.Achievement a)
    {

        AchNotifUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            tmpNotif = Instantiate(addObjPrefab, parent).GetComponent<AchNotifUIObject>();
        }

        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("AchiRecipe", 1);

        string nameKey = a.name + "_name";
        AsyncOperationHandle<string> nameOp;
        nameOp =    LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Achievements", nameKey);

        // If the lookup has already finished, the text is set now; otherwise the Completed handler
        // sets it later and the prefab's own text shows until then.
        if (nameOp.IsDone)
        {
            tmpNotif.infoText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                tmpNotif.infoText.text = nameOp.Result;
            };
        }

        tmpNotif.icon.sprite = a.achievementImage;
        tmpNotif.transform.position = addStartPos.position;

        tmpNotif.gameObject.SetActive(true);

        // Starting at zero scale and zero alpha is what makes the parallel 0.3s DOScale and DOFade
        // read as a pop-in while the move tween runs.
        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0f;

        // Animate: scale from zero → target
        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.OutExpo);

        // The three tweens are chained through onComplete: 0.85s ease-out to addEndPos, then 2.5s
        // "moving" to the same point as a hold, then 0.65s ease-in to addUpPos. That is 4.0s in
        // total before the object is destroyed.
        tmpNotif.transform.DOMove(addEndPos.position, 0.85f).SetEase(Ease.OutExpo).onComplete = (TweenCallback)delegate
        {
            tmpNotif.transform.DOMove(addEndPos.position, 2.5f).SetEase(Ease.Linear).onComplete = (TweenCallback)delegate
            {
                tmpNotif.transform.DOMove(addUpPos.position, .65f).SetEase(Ease.InExpo).onComplete = (TweenCallback)delegate
                {
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }

    /// <summary>
    /// Recipe variant uses the "Items" table with recipeKey plus "_name", and calls SetUnlockedText
    /// so the default unlocked label shows instead of unlockedText.
    /// </summary>
    public void SendNotificationRecipe(CoffeeRecipe r)
    {

        AchNotifUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            tmpNotif = Instantiate(addObjPrefab, parent).GetComponent<AchNotifUIObject>();
        }
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("AchiRecipe", 1);

       string nameKey = r.recipeKey + "_name";
       AsyncOperationHandle<string> nameOp;
       nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", nameKey);

        if (nameOp.IsDone)
        {
            tmpNotif.infoText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                tmpNotif.infoText.text = nameOp.Result;
            };
        }

        tmpNotif.icon.sprite = r.recipeImage;
        tmpNotif.transform.position = addStartPos.position;
        tmpNotif.SetUnlockedText();
        tmpNotif.gameObject.SetActive(true);

        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0f;

        // Animate: scale from zero → target
        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.OutExpo);

        // The rest point is 50 world units below addEndPos. The hold tween uses the same offset,
        // so the popup does not drift during the 2.5s wait.
        tmpNotif.transform.DOMove(addEndPos.position-new Vector3(0, 50, 0), 0.85f).SetEase(Ease.OutExpo).onComplete = (TweenCallback)delegate
        {
            tmpNotif.transform.DOMove(addEndPos.position-new Vector3(0,50,0), 2.5f).SetEase(Ease.Linear).onComplete = (TweenCallback)delegate
            {
                tmpNotif.transform.DOMove(addUpPos.position, .65f).SetEase(Ease.InExpo).onComplete = (TweenCallback)delegate
                {
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }

    /// <summary>
    /// Plain-string variant skips localization: s is shown as given in notifyText, the name and
    /// unlocked labels are hidden, the icon is the prefab's exclamationSprite, and the "NewUnlock"
    /// sound plays.
    /// </summary>
    public void SendNotificationString(string s)
    {

        AchNotifUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            tmpNotif = Instantiate(addObjPrefab, parent).GetComponent<AchNotifUIObject>();
        }
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("NewUnlock", 1);

        tmpNotif.unlockedText.SetActive(false);
        tmpNotif.infoText.gameObject.SetActive(false);
        tmpNotif.notifyText.gameObject.SetActive(true);
        tmpNotif.notifyText.text = s;


        tmpNotif.icon.sprite = tmpNotif.exclamationSprite;
        tmpNotif.transform.position = addStartPos.position;

        tmpNotif.gameObject.SetActive(true);

        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0f;

        // Animate: scale from zero → target
        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.OutExpo);

        tmpNotif.transform.DOMove(addEndPos.position, 0.85f).SetEase(Ease.OutExpo).onComplete = (TweenCallback)delegate
        {
            // The hold is 3.5s here, so this popup lives 0.85 + 3.5 + 0.65 = 5.0s, one second
            // longer than the other variants.
            tmpNotif.transform.DOMove(addEndPos.position, 3.5f).SetEase(Ease.Linear).onComplete = (TweenCallback)delegate
            {
                tmpNotif.transform.DOMove(addUpPos.position, .65f).SetEase(Ease.InExpo).onComplete = (TweenCallback)delegate
                {
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }

    /// <summary>
    /// Skill variant looks up skillIdentifier plus "_name" in "Skills Table" and uses the skill's
    /// own icon, with the same 4.0s timing as achievements.
    /// </summary>
    public void SendNotificationSkill(Skill s)
    {
        AchNotifUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            tmpNotif = Instantiate(addObjPrefab, parent).GetComponent<AchNotifUIObject>();
        }
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("AchiRecipe", 1);

        string nameKey = s.skillIdentifier + "_name";
        AsyncOperationHandle<string> nameOp;
        nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Skills Table", nameKey);

        if (nameOp.IsDone)
        {
            tmpNotif.infoText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                tmpNotif.infoText.text = nameOp.Result;
            };
        }

        tmpNotif.icon.sprite = s.icon;
        tmpNotif.transform.position = addStartPos.position;

        tmpNotif.gameObject.SetActive(true);

        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0f;

        // Animate: scale from zero → target
        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.OutExpo);

        tmpNotif.transform.DOMove(addEndPos.position, 0.85f).SetEase(Ease.OutExpo).onComplete = (TweenCallback)delegate
        {
            tmpNotif.transform.DOMove(addEndPos.position, 2.5f).SetEase(Ease.Linear).onComplete = (TweenCallback)delegate
            {
                tmpNotif.transform.DOMove(addUpPos.position, .65f).SetEase(Ease.InExpo).onComplete = (TweenCallback)delegate
                {
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }

    private Tween t1, t2;
}
