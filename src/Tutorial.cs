/*
 * Controls one tutorial panel that fades out and deactivates itself when closed, either with Enter
 * or through CloseTut. TutorialController finds it by tutorialIDN, and the panel clears that
 * controller's currentTutorial as it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;


public class Tutorial : MonoBehaviour
{
    public string tutorialIDN;

    float TweenTime = 0.5f;

    public Tween T;

    /// <summary>
    /// Cleared while a close runs so Enter cannot start a second close. OnEnable sets it again so a
    /// reopened panel can be closed.
    /// </summary>
    public bool canClosable = true;

    public CloseType closeType;

    public enum CloseType
    {
        All,
        Enter,
        Space
    }

    private void OnEnable()
    {
        canClosable = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Only Enter is read here; panels set to Space are closed by
        // TutorialController.closeAllTutorials(true).
        if (closeType == Tutorial.CloseType.All || closeType == Tutorial.CloseType.Enter)
        {
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Enter").WasPressedThisFrame() && canClosable)
            {
                CloseTut();
            }
        }
    }

    public void CloseTut()
    {
        // Stopping by name first means a repeated call restarts the fade instead of running two
        // fades at once.
        StopCoroutine("CloseTutNum");
        StartCoroutine("CloseTutNum");

        if (MainSystemController.MainController._animationController != null)
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MiniClickButton");
    }


    IEnumerator CloseTutNum()
    {
        canClosable = false;
        T.Kill();
        T = GetComponent<CanvasGroup>().DOFade(0f, TweenTime);
        MainSystemController.MainController._gameUIController._TutorialController.currentTutorial = null;
        yield return new WaitForSeconds(TweenTime);
        this.gameObject.SetActive(false);
        MainSystemController.MainController._gameUIController._TutorialController.currentTutorial = null;
    }
}
