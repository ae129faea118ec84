/*
 * Moves the camera onto a head target each frame while active, lowering it when the player sits,
 * and plays a one-time end-of-game sequence. During normal play, Update follows the target unless
 * game-over or name-writing mode is on. GameEndPhase starts the GameEndPhaseNum coroutine once.
 * That coroutine fades the screen, hides the play canvases, tweens the camera from a start pose to
 * an end pose, and then fades in the logo and the menu buttons.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class camFollower : MonoBehaviour
{
    public float moveSpeed = 50;

    public bool isActive = false;
    public GameObject target_Head;

    public GameObject target_Head_Idle;

    public GameObject target_Head_Interaction;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    public bool headBobbing = true;

    public Vector3 targetFactor = Vector3.zero;
    public float moveSpeed_initializeVal;
    private bool gameEndPhasePlayer;
    public bool gameOverMode;
    public Vector3 endAnimationStartPosition;
    public Vector3 endAnimationEndPosition;

    public Vector3 endAnimationStartRotation;
    public Vector3 endAnimationEndRotation;

    public Image endGameFaderImage;
    public Image endGameCampingSimLogoImage;

    public GameObject staticCanvas;
    public GameObject pauseMenuCanvas;

    public GameObject endGameRootPanel;

    public GameObject endGameMenuButtons;

    public float shakeDuration;
    public bool nameWritingMode;

    void Start()
    {
        // Overrides the inspector speed; at this value the Lerp factor in Update is above 1 at
        // normal frame rates.
        moveSpeed = 1000;
        moveSpeed_initializeVal = moveSpeed;

        if (target_Head_Idle != null)
        {
            target_Head = target_Head_Idle;
        }



    }

    void Update()
    {
        if (!gameOverMode)
        {
            if (!nameWritingMode)
            {
                if (isActive)
                {
                    if (target_Head != null)
                    {
                        if (MainSystemController.MainController.utilityController.isPlayerSitting)
                        {
                            // The offset eases toward 0.5 up while sitting and is subtracted, so
                            // the camera settles half a unit below the target.
                            targetFactor = Vector3.Lerp(targetFactor, new Vector3(0, 0.5f, 0), Time.deltaTime * 2.5f);
                        }
                        else
                        {
                            targetFactor = Vector3.Lerp(targetFactor, new Vector3(0, 0, 0), Time.deltaTime * 2.5f);
                        }

                        // Vector3.Lerp clamps its factor to 1: at 60 frames per second deltaTime
                        // times 1000 is about 16.7, so the camera lands on the target each frame.
                        gameObject.transform.position = Vector3.Lerp(transform.position,
                            target_Head.transform.position - targetFactor,
                            Time.deltaTime * moveSpeed);

                    }
                }
            }
        }

    }

    public void GameEndPhase()
    {
        if (!gameEndPhasePlayer)
        {
            // The flag makes repeat calls do nothing.
            StartCoroutine("GameEndPhaseNum");
            gameEndPhasePlayer = true;
        }
        
    }

    public IEnumerator GameEndPhaseNum()
    {
        gameOverMode = true;
        endGameRootPanel.SetActive(true);
        endGameFaderImage.DOFade(1, 0.75f);
        // The view switches while the screen is fully faded, 0.75 seconds in.
        yield return new WaitForSeconds(0.75f);
        staticCanvas.SetActive(false);
        pauseMenuCanvas.SetActive(false);
        endGameFaderImage.DOFade(0, 1f);
        GetComponent<Camera>().farClipPlane = 1000;
        transform.position = endAnimationStartPosition;
        transform.DOMove(endAnimationEndPosition, 10).SetEase(Ease.OutQuad);
        transform.rotation = Quaternion.Euler(endAnimationStartRotation);
        transform.DORotate(endAnimationEndRotation, 5).SetEase(Ease.OutQuad);
        endGameCampingSimLogoImage.DOFade(1, 2);
        yield return new WaitForSeconds(2);
        endGameMenuButtons.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }
}
