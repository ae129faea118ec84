/*
 * Drives a paint roller tool: each press of Interaction while no menu or popup is open spends one
 * use of the shared paintRollerDuration and plays a punch animation on GFX, a sound and a detached
 * particle. Strokes are spaced at least one second apart, matching the one-second punch. When no
 * uses are left, the roller is given up through Action_PaintingBrush, with a localized toast and a
 * broken sound instead.
 */
using UnityEngine;
using DG.Tweening;

public class PaintRoller : MonoBehaviour
{
    private Vector3 paintRollerStartPos;
    //粒子
    public GameObject paintRollerParticle;
    //是否正在使用滚筒
    public bool isPaintRollerPainting;
    //最后一次滚筒动画的时间
    private float lastPaintRollerAnimationTime;
    //上一次滚筒的动画方向
    private bool lastPaintRollerDirection;
    Tween t1;
    public GameObject GFX;

    private void Awake()
    {
        // Stored once so each stroke can restart its punch from the rest position.
        paintRollerStartPos = GFX.transform.localPosition;
    }

    void Start()
    {

    }

    void Update()
    {
        // Besides the menu and popup checks, a stroke needs more than 1 second since the last one
        // and at least 0.1 seconds since the radial menu was last activated.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed() &&
            !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen &&
            !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen &&
            !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen && !MainSystemController.MainController.utilityController.isTabletEnable && Time.time - lastPaintRollerAnimationTime > 1f && Time.time - MainSystemController.MainController._gameUIController._radialMenuController.lastRadialActivationTime >=0.1f)
        {
            if (MainSystemController.MainController.utilityController.paintRollerDuration <= 0)
            {
                MainSystemController.MainController.utilityController.Action_PaintingBrush(MainSystemController.MainController.utilityController.isGotPaintingRoller);
                MainSystemController.MainController.utilityController.isGotPaintingRoller = false;
                // Writing 0 also lifts any negative count back to zero.
                MainSystemController.MainController.utilityController.paintRollerDuration = 0f;

                var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ItemDurationOver");
                // The localized text may load asynchronously; the toast is shown at once if it is
                // ready, otherwise from the Completed callback.
                if (nameOp.IsDone)
                {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2, true);
                }
                else
                {
                    nameOp.Completed += (o) => { ToastMessageSystem.sendToastMessage(nameOp.Result,2, true); };
                }
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BrokenUtilitySound", 1f);
            }
            
            else if(MainSystemController.MainController.utilityController.paintRollerDuration > 0)
            {
                isPaintRollerPainting = true;
                // Killing the running punch and resetting the position keeps back-to-back strokes
                // from drifting GFX away from its start.
                t1.Kill();
                GFX.transform.localPosition = paintRollerStartPos;
                // The punch direction alternates between strokes, up and forward one time, down
                // and back the next, using the stored flag.
                if (lastPaintRollerDirection)
                {
                    t1 = GFX.transform.DOPunchPosition(new Vector3(0, 2.25f, 3.85f), 1f, 2, 1f);
                    lastPaintRollerDirection = false;
                }
                else
                {
                    t1 = GFX.transform.DOPunchPosition(new Vector3(0, -2.25f, -3.85f), 1f, 2, 1f);
                    lastPaintRollerDirection = true;
                }
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PaintRoller", 1f);

                // The copy is parented to the roller only to take the template's local offset,
                // then unparented so it stays in world space while the roller moves.
                GameObject batakti = Instantiate(paintRollerParticle);
                batakti.transform.parent = gameObject.transform;
                batakti.transform.localPosition = paintRollerParticle.transform.localPosition;
                batakti.transform.parent = null;
                batakti.SetActive(true);
                lastPaintRollerAnimationTime = Time.time;
                // Each stroke uses one: a duration of 3 allows three strokes, and the fourth press
                // takes the empty branch.
                MainSystemController.MainController.utilityController.paintRollerDuration--;

            }
        }
    }
}
