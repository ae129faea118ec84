/*
 * Opens and closes the panels in tutorials, keeping currentTutorial pointed at the one being
 * shown, and registers with CustomEventSystem in Start. triggerTutorial fades out every active
 * panel and fades in those whose tutorialIDN matches. A fade-out ends in a coroutine that
 * deactivates the panel only if it has not been reopened in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using Photon.Pun;

public class TutorialController : MonoBehaviour
{
    public GameObject[] OffScreenIndicators;
    float TweenTime = 0.5f;


    public Tween T;
    public Tween T2;
    public Tutorial currentTutorial;
    public Tutorial[] tutorials;
    public OffScreenIndicator _OffScreenIndicator;
    // Start is called before the first frame update
    void Start()
    {
        CustomEventSystem.tutorialController = this;


    }

    public void triggerTutorial(string IDN)
    {
        if (MainSystemController.MainController._animationController != null)
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MiniClickButton");

        closeAllTutorials();
        foreach (Tutorial tuto in tutorials)
        {
            if (tuto.tutorialIDN.Equals(IDN))
            {
                currentTutorial = tuto;
                tuto.gameObject.SetActive(true);
                T.Kill();
                // DOKill stops a fade-out still running on this CanvasGroup. Example: with panel A
                // open, triggering A starts its fade-out, makes A current and fades it back in.
                // After 0.5 s the close coroutine sees that A is current and leaves it active.
                tuto.GetComponent<CanvasGroup>().DOKill();
                T = tuto.GetComponent<CanvasGroup>().DOFade(1f, TweenTime);
            }
        }
    }

    /// <summary>
    /// Sends the node index to every client through the SetOffScreenIndicator RPC on the animation
    /// controller's PhotonView, so that controller must exist.
    /// </summary>
    public void UpdateOffscreenPoint(int curNode)
    {
        MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("SetOffScreenIndicator", RpcTarget.All,curNode);
    }



    /// <summary>
    /// With triggeredBySpace, panels that close only on Enter stay open, while All and Space panels
    /// close; without it, every active panel closes.
    /// </summary>
    public void closeAllTutorials(bool triggeredBySpace = false)
    {
        foreach (Tutorial Tuto in tutorials)
        {
            if (Tuto.gameObject.activeInHierarchy == true)
            {
                if (triggeredBySpace)
                {
                    if (Tuto.closeType == Tutorial.CloseType.Enter)
                    {
                        continue;
                    }

                    if (Tuto.closeType == Tutorial.CloseType.Space || Tuto.closeType == Tutorial.CloseType.All)
                    {
                        StartCoroutine("CloseTutNum", Tuto.gameObject);
                    }
                }
                else
                {
                    StartCoroutine("CloseTutNum", Tuto.gameObject);
                }

            }
        }
        currentTutorial = null;
    }

    IEnumerator CloseTutNum(GameObject tuto)
    {
        T2.Kill();
        T2 = tuto.GetComponent<CanvasGroup>().DOFade(0f, TweenTime);

        yield return new WaitForSeconds(TweenTime);
        if (currentTutorial == null || currentTutorial.gameObject != tuto)
            tuto.SetActive(false);
    }
}
