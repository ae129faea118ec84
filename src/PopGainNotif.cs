/*
 * Shows floating "+N" or "-N" popups using DOTween. Each call instantiates a prefab under parent
 * and places it at a start point. It then scales and fades the popup in while moving it to an end
 * point, holds it there, lifts it to an up point and destroys it. The positive and negative
 * branches differ only in prefab, sign and the three transforms. Each popup is its own object, so
 * overlapping calls never share state.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PopGainNotif : MonoBehaviour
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

    public List<InfoUIObject> moneyNotifObj;

    private Tween t1;
    private Tween t2;

    // Start is called before the first frame update
    void Start()
    {
        // Invoked by name, so Initialize runs two seconds after Start.
        Invoke("Initialize", 2);
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// The sign comes from isPositive, not from amount. For example, amount 5 with false shows
    /// "-5", and amount -5 with true shows "+-5".
    /// </summary>
    public void SendNotificationPop(int amount, bool isPositive)
    {
        if (isPositive)
        {
            InfoUIObject tmpNotif = null;
            if (tmpNotif == null)
            {
                GameObject tmpObj = Instantiate(addObjPrefab, parent);
                tmpNotif = tmpObj.GetComponent<InfoUIObject>();
            }

            tmpNotif.infoText.text = "+" + amount.ToString();

            tmpNotif.transform.position = addStartPos.position;
            tmpNotif.gameObject.SetActive(true);
            tmpNotif.transform.localScale = Vector3.zero;
            // The prefab root needs a CanvasGroup, because both the alpha reset and the fade read
            // it through GetComponent.
            tmpNotif.GetComponent<CanvasGroup>().alpha = 0;
            tmpNotif.transform.DOScale(Vector3.one, .3f).SetEase(Ease.OutExpo);
            tmpNotif.GetComponent<CanvasGroup>().DOFade(1, .3f).SetEase(Ease.OutExpo);
            // Timeline: the 0.3s scale and fade run during the 0.85s ease-out move. A 0.5s tween
            // to the same point then acts as a pause, followed by a 0.65s accelerating rise.
            // Destroy comes about 2s after the call.
            tmpNotif.transform.DOMove(addEndPos.position, .85f).SetEase(Ease.OutExpo).onComplete =
            () =>
            {
                tmpNotif.transform.DOMove(addEndPos.position, .5f).SetEase(Ease.Linear).onComplete =
                () =>
                {
                    tmpNotif.transform.DOMove(addUpPos.position, .65f).SetEase(Ease.InExpo).onComplete =
                    () =>
                    {
                        // Destroying the popup here keeps the parent from collecting finished
                        // popups.
                        Destroy(tmpNotif.gameObject);
                    };
                };
            };
        }
        else
        {
            InfoUIObject tmpNotif = null;
            if (tmpNotif == null)
            {
                GameObject tmpObj = Instantiate(minusObjPrefab, parent);
                tmpNotif = tmpObj.GetComponent<InfoUIObject>();
            }

            tmpNotif.infoText.text = "-" + amount.ToString();

            tmpNotif.transform.position = minusStartPos.position;
            tmpNotif.gameObject.SetActive(true);
            tmpNotif.transform.localScale = Vector3.zero;
            tmpNotif.GetComponent<CanvasGroup>().alpha = 0;
            tmpNotif.transform.DOScale(Vector3.one, .3f).SetEase(Ease.OutExpo);
            tmpNotif.GetComponent<CanvasGroup>().DOFade(1, .3f).SetEase(Ease.OutExpo);
            tmpNotif.transform.DOMove(minusEndPos.position, .85f).SetEase(Ease.OutExpo).onComplete =
            () =>
            {
                tmpNotif.transform.DOMove(minusEndPos.position, .5f).SetEase(Ease.Linear).onComplete =
                        () =>
                        {
                            tmpNotif.transform.DOMove(minusUpPos.position, .65f).SetEase(Ease.InExpo).onComplete =
                            () =>
                            {
                                Destroy(tmpNotif.gameObject);
                            };
                        };
            };
        }
    }

    /// <summary>
    /// Returns the first entry in moneyNotifObj that is inactive in the hierarchy. It returns null
    /// when the list is empty or every entry is active.
    /// </summary>
    private InfoUIObject FindAvailableNotif()
    {
        for (int a = 0; a < moneyNotifObj.Count; a++)
        {
            if (!moneyNotifObj[a].gameObject.activeInHierarchy)
            {
                return moneyNotifObj[a];
            }
        }

        return null;
    }

    private void OnDisable()
    {
    }
}
