/*
 * Shows a floating "$ amount" popup whenever the economy reports money gained or spent, using
 * separate prefabs and paths for each. Start waits two seconds before subscribing to
 * TorviRa.Economy's events, and OnDisable unsubscribes. Each notification instantiates its own
 * popup under parent. It scales and fades the popup in while moving it to the end point, holds it
 * there, then moves it to the up point and destroys it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MoneyGainNotif : MonoBehaviour
{
    public Transform parent;
    public GameObject addObjPrefab;
    public GameObject minusObjPrefab;
    public Transform addStartPos;
    public Transform addEndPos;
    public Transform addUpPos;
    public Transform minusStartPos;
    public Transform minusEndPos;
    public Transform minusUpPos;
    /// <summary>
    /// FindAvailableNotif searches this list for an object that is inactive in the hierarchy and
    /// returns null when every entry is active or the list is empty.
    /// </summary>
    public List<InfoUIObject> moneyNotifObj;
    private Tween t1;
    private Tween t2;

    private void Start()
    {
        // Subscription is delayed by two seconds, so currency changes in the first two seconds
        // after Start produce no popup.
        Invoke("Initialize", 2f);
    }
    public void Initialize()
    {
        TorviRa.Economy.CurrencyAddAction += SendNotificationAdd;
        TorviRa.Economy.CurrencySpentAction += SendNotificationSpent;
    }
    public void SendNotificationAdd(float amount)
    {
        InfoUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            GameObject notifNew = Instantiate(addObjPrefab, parent);
            tmpNotif = notifNew.GetComponent<InfoUIObject>();
        }

        // The amount is shown as given with a dollar sign, so a spent value passed as positive
        // shows without a minus sign.
        tmpNotif.infoText.text = "$ " + amount.ToString();
        tmpNotif.transform.position = addStartPos.position;
        tmpNotif.gameObject.SetActive(true);
        // Starting from zero scale and zero alpha makes the following 0.3-second tweens pop the
        // popup in.
        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0;

        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetEase(Ease.OutBack);
        // The three chained moves take 0.85 + 0.5 + 0.65 = 2 seconds in total. The middle move
        // targets the point the popup already reached, so it holds still for half a second before
        // the InBack move to addUpPos.
        tmpNotif.transform.DOMove(addEndPos.position, 0.85f).SetEase(Ease.OutBack).onComplete = () =>
        {
            tmpNotif.transform.DOMove(addEndPos.position, 0.5f).SetEase(Ease.Linear).onComplete = () =>
            {
                tmpNotif.transform.DOMove(addUpPos.position, 0.65f).SetEase(Ease.InBack).onComplete = () =>
                {
                    // Each popup destroys its own object at the end of its chain, so several
                    // popups can be on screen at once.
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }
    /// <summary>
    /// Mirrors SendNotificationAdd with the minus prefab and the minus start, end and up points.
    /// </summary>
    public void SendNotificationSpent(float amount)
    {
        InfoUIObject tmpNotif = null;

        if (tmpNotif == null)
        {
            GameObject notifNew = Instantiate(minusObjPrefab, parent);
            tmpNotif = notifNew.GetComponent<InfoUIObject>();
        }

        tmpNotif.infoText.text = "$ " + amount.ToString();
        tmpNotif.transform.position = minusStartPos.position;
        tmpNotif.gameObject.SetActive(true);
        tmpNotif.transform.localScale = Vector3.zero;
        tmpNotif.GetComponent<CanvasGroup>().alpha = 0;

        tmpNotif.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        tmpNotif.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetEase(Ease.OutBack);
        tmpNotif.transform.DOMove(minusEndPos.position, 0.85f).SetEase(Ease.OutBack).onComplete = () =>
        {
            tmpNotif.transform.DOMove(minusEndPos.position, 0.5f).SetEase(Ease.Linear).onComplete = () =>
            {
                tmpNotif.transform.DOMove(minusUpPos.position, 0.65f).SetEase(Ease.InBack).onComplete = () =>
                {
                    Destroy(tmpNotif.gameObject);
                };
            };
        };
    }

    InfoUIObject FindAvailableNotif()
    {
        for (int i = 0; i < moneyNotifObj.Count; i++)
        {
            if (!moneyNotifObj[i].gameObject.activeInHierarchy)
            {
                return moneyNotifObj[i];
            }
        }

        return null;
    }

    private void OnDisable()
    {
        // Removing a handler that was never added has no effect, so disabling before the
        // two-second subscription is harmless.
        TorviRa.Economy.CurrencyAddAction -= SendNotificationAdd;
        TorviRa.Economy.CurrencySpentAction -= SendNotificationSpent;
    }
}
