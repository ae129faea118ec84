/*
 * Controls the cargo notification bar. It hides the countdown texts and fades the bar's
 * CanvasGroup in or out over one second.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CargoNotifyUI : MonoBehaviour
{
    public TMP_Text[] queueTexts;
    Tween t1;

    /// <summary>
    /// True means the bar counts as hidden, which is how it starts. TogglePanel(true) hides the bar
    /// and TogglePanel(false) shows it.
    /// </summary>
    public bool isDisabled=true;
    public void DisableObjects()
    {
        foreach(TMP_Text text in queueTexts)
        {
            text.gameObject.SetActive(false);
        }
    } 

    public void TogglePanel(bool status)
    {
        isDisabled = status;
        if (!isDisabled) { 
            // Killing the running fade stops an earlier toggle from competing with this one.
            t1.Kill();
            t1 = MainSystemController.MainController.cargoManager.cargoNotifyBar.GetComponent<CanvasGroup>().DOFade(1,1).SetEase(Ease.Linear);
        }else{
            t1.Kill();
            t1 =  MainSystemController.MainController.cargoManager.cargoNotifyBar.GetComponent<CanvasGroup>().DOFade(0,1).SetEase(Ease.Linear);
        }
        // Rebuilds the layout at once, so the bar's size follows the texts just switched on or
        // off.
        LayoutRebuilder.ForceRebuildLayoutImmediate(MainSystemController.MainController.cargoManager.cargoNotifyBar.GetComponent<RectTransform>());
    }
}
