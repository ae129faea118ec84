/*
 * Drives a first-person camera's pitch and yaw from the "Look" input action, keeps pitch inside
 * up/down limits, and turns characterBody to follow the camera's yaw. Update scales sensitivity by
 * input device, starts tweens that move the current limits toward their targets, and then picks
 * those targets from whichever look-at flag is set. Because the targets are set after the tweens
 * start, a flag change only steers the next frame's tweens. CameraDirector, the _lookAt_* setters
 * and the reset coroutines set and clear those flags. LateUpdate then applies input, the
 * external-correction state or the free-look state to rotX/rotY, and tweens the field of view
 * toward the PlayerPrefs slider value minus an offset for the active mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using Photon.Pun;


/// <summary>
/// rotX and rotY hold the camera's pitch and yaw. Every path that reads input adds to them, then
/// builds the rotation from them, so the methods that seed them (Start and the correction setters)
/// decide where input resumes.
/// </summary>
public class MouseLook : MonoBehaviour
{
    /// <summary>
    /// LateUpdate reads handFlashLightWeightFlag, isBackPackOpen and interactZoomMode from this to
    /// choose which branch may rotate the camera.
    /// </summary>
    public AnimationController _AnimationController;
    public Vector2 headJointEdgeFactors = new Vector2(20, -20);
    public GameObject headJointObj;
    public GameObject broomObj;
    /// <summary>
    /// When true with mouse look enabled, LateUpdate ignores input unless free-look is on. Awake
    /// sets it to false.
    /// </summary>
    public bool animationCertainRotationCorrectFlag;
    public bool is_in_External_Animation;
    public bool is_can_play_Animation;

    public bool is_in_RePosition_State;
    public bool is_in_ReRotation_State;
    /// <summary>
    /// Set by setStart/EndCameraExternalCorrection. While true, LateUpdate tweens pitch toward
    /// doReRotation_CamAngleVal, locks yaw to the body, and returns before any FOV or input
    /// handling.
    /// </summary>
    public bool is_in_DoReRotation_State;
    /// <summary>
    /// Enables input-driven yaw limited around the body's yaw while look is disabled or an external
    /// animation runs.
    /// </summary>
    public bool is_in_DoReRotation_StateFreeLook;
    /// <summary>
    /// Current pitch during a correction. It is tweened each frame toward doReRotation_CamAngleVal,
    /// the target pitch in degrees.
    /// </summary>
    public float doReRotation_CamAngle;
    public float doReRotation_CamAngleVal;

    public GameObject currentInteractingObject;

    /// <summary>
    /// Inverted by LockCameraStatic. When false, LateUpdate frees the cursor, and only free-look
    /// reads input.
    /// </summary>
    public bool mouseLookEnabled = true;
    /// <summary>
    /// Overwritten every Update from the saved slider value, so setting it elsewhere lasts one
    /// frame at most.
    /// </summary>
    public float mouseSensitivity = 100f;

    public PlayerController _playerController;
    public camFollower _camFollower;

    /// <summary>
    /// The initializers here are replaced in Awake by 82.5, so the no-flag limits are ±82.5
    /// degrees.
    /// </summary>
    private float clampAngle_Idle_Up_Default = 50f;
    private float clampAngle_Idle_Down_Default = 70f;

    /// <summary>
    /// Current live limits, tweened every Update. LateUpdate clamps rotX to [-up, down]. With up
    /// 82.5 and down 82.5, pitch may range from -82.5 to 82.5.
    /// </summary>
    private float clampAngle_Idle_Up = 82.5f;
    private float clampAngle_Idle_Down = 82.5f;

    /// <summary>
    /// Targets for the tweens above. They are public, but Update rewrites them every frame from the
    /// look-at flags.
    /// </summary>
    public float clampAngle_Idle_Up_Transitional = 50f;
    public float clampAngle_Idle_Down_Transitional = 70f;
    /// <summary>
    /// Tween durations in seconds. The down value is also the duration of the external-correction
    /// pitch tween.
    /// </summary>
    private float clampAngle_Idle_Up_Transition_Speed = 0.5f;
    private float clampAngle_Idle_Down_Transition_Speed = 0.5f;

    public float fovDefaultVal = 60;
    /// <summary>
    /// FOV used while the right mouse button is held in interact zoom mode.
    /// </summary>
    public float fovCompassModeVal = 46;
    public float fovRotateModeVal = 46;
    /// <summary>
    /// Multiplied by Time.deltaTime to give each FOV tween's duration. At 60 fps this is 5 × 0.0167
    /// ≈ 0.083 s, and a new tween starts every frame.
    /// </summary>
    public float fovTransitionTimeFactor = 5;

    /// <summary>
    /// Pitch accumulator in degrees. Positive pitches down, as Unity's X rotation does. It is
    /// stored un-inverted; the invert setting only negates it when the rotation is built.
    /// </summary>
    public float rotX = 180;
    /// <summary>
    /// Half-width in degrees of the yaw range around the body during external-animation free-look.
    /// </summary>
    private float freeLookAngle = 70f;
    public float animationRotationCorrectionTransitionTime = 15;
    public float animationRotationCorrectionTransitionTimeDefault = 15;

    /// <summary>
    /// Update checks these in a fixed priority order. The setters keep at most one true.
    /// </summary>
    public bool lookAt_Ground_DirectDown = false;
    public bool lookAt_Ground = false;
    public bool lookAt_GroundLow = false;
    public bool lookAt_Center = false;
    public bool lookAt_Ground_DirectDown2x = false;
    public bool lookAt_Sky_DirectUp = false;
    public bool lookAt_Sky_DirectUp2x = false;

    /// <summary>
    /// Its yaw is lerped toward the camera's yaw. It is also the yaw reference for free-look limits
    /// and for external correction.
    /// </summary>
    public GameObject characterBody;
    public GameObject dummyRotate_characterBody;
    /// <summary>
    /// Yaw accumulator in degrees. It is unbounded except in the free-look branches, which pull it
    /// back near the body's yaw.
    /// </summary>
    public float rotY;
    public float getLastRotY;
    public float getLastCorecctionRotY;
    public float getLastCorecctionRotYTemp;


    /// <summary>
    /// CameraDirectorNum maps each value to the matching flag below.
    /// </summary>
    public enum CamMovementType
    {
        lookAt_Ground_DirectDown,
        lookAt_Ground,
        lookAt_GroundLow,
        lookAt_Center,
        lookAt_Ground_DirectDown2x,
        lookAt_Sky_DirectUp,
        lookAt_Sky_DirectUp2x
    }


    /// <summary>
    /// Filled in Awake by GetComponent, so the Camera must sit on this same GameObject.
    /// </summary>
    public Camera _Camera;
    public CamMovementType _camMovementType;


    [Range(0, 100)]public float broomLevel;
    public float maxBroomY = 0;
    public float minBroomY;
    public float maxBroomZ;
    public float minBroomZ = 0.1230768f;

    /// <summary>
    /// Runs before Start and sets the no-flag default limits.
    /// </summary>
    private void Awake()
    {
        is_in_External_Animation = false;
        is_can_play_Animation = false;

        // Copies 82.5 over the 50/70 initializers, which makes ±82.5 the free-look range used when
        // no look-at flag is set.
        clampAngle_Idle_Up_Default = clampAngle_Idle_Up;
        clampAngle_Idle_Down_Default = clampAngle_Idle_Down;

        _Camera = GetComponent<Camera>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Seeds the accumulators from the starting rotation so the first LateUpdate does not snap
        // the view. eulerAngles.x is in 0..360 here, not wrapped.
        Vector3 rot = transform.rotation.eulerAngles;
        rotY = rot.y;
        rotX = rot.x;

        // Needs MainSystemController and its utilityController to exist by the time Start runs.
        broomObj = MainSystemController.MainController.utilityController.broomObject;
    }

    /// <summary>
    /// Stops any running CameraDirectorNum before starting another. Both calls use the string form,
    /// so the stop works, and a repeated call restarts the half-second window.
    /// </summary>
    public void CameraDirector(CamMovementType moveType)
    {
        StopCoroutine("CameraDirectorNum");
        StartCoroutine("CameraDirectorNum", moveType);
    }

    /// <summary>
    /// Sets exactly one look-at flag for 0.5 s and then clears them all. Update's limits ease
    /// toward that flag's target during the window and drift back toward ±82.5 after it.
    /// </summary>
    public IEnumerator CameraDirectorNum(CamMovementType moveType)
    {
        if (moveType == CamMovementType.lookAt_Ground_DirectDown)
        {
            AllCamAnglesReset();
            lookAt_Ground_DirectDown = true;
        }
        else if (moveType == CamMovementType.lookAt_Ground)
        {
            AllCamAnglesReset();
            lookAt_Ground = true;
        }
        else if (moveType == CamMovementType.lookAt_GroundLow)
        {
            AllCamAnglesReset();
            lookAt_GroundLow = true;
        }
        else if (moveType == CamMovementType.lookAt_Center)
        {
            AllCamAnglesReset();
            lookAt_Center = true;
        }
        else if (moveType == CamMovementType.lookAt_Ground_DirectDown2x)
        {
            AllCamAnglesReset();
            lookAt_Ground_DirectDown2x = true;
        }
        else if (moveType == CamMovementType.lookAt_Sky_DirectUp)
        {
            AllCamAnglesReset();
            lookAt_Sky_DirectUp = true;
        }
        else if (moveType == CamMovementType.lookAt_Sky_DirectUp2x)
        {
            AllCamAnglesReset();
            lookAt_Sky_DirectUp2x = true;
        }

        // The limit tweens also take 0.5 s, and each frame restarts them from the current value.
        // The limits may still be short of the target when this wait ends.
        yield return new WaitForSeconds(0.5f);
        AllCamAnglesReset();

    }



    /// <summary>
    /// Each setter clears the other six flags and sets its own. Unlike CameraDirector, the flag
    /// stays set until something clears it.
    /// </summary>
    public void _LookAt_Ground_DirectDown()
    {
        lookAt_Ground_DirectDown = true;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;
    }
    public void _lookAt_Ground()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = true;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;

    }
    public void _lookAt_GroundLow()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = true;

    }

    public void _LookAt_Center()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = true;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;
    }

    public void _lookAt_Ground_DirectDown2x()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = true;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;
    }

    public void _lookAt_Sky_DirectUp()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = true;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;
    }
    public void _lookAt_Sky_DirectUp2x()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = true;
        lookAt_GroundLow = false;

    }

    //Frees the view when isGoingCenter is false, briefly centers it first when isGoingCenter is true
    public void _LookAt_Default(bool isGoingCenter)
    {


        if (!isGoingCenter)
        {
            lookAt_Ground_DirectDown = false;
            lookAt_Ground = false;
            lookAt_Center = false;
            lookAt_Ground_DirectDown2x = false;
            lookAt_Sky_DirectUp = false;
            lookAt_Sky_DirectUp2x = false;
            lookAt_GroundLow = false;
        }
        else if (isGoingCenter)
        {
            // Started by name as a separate coroutine, so CameraDirector's StopCoroutine does not
            // stop it. When it finishes, it also clears any flag set in the meantime.
            StartCoroutine("_LookAt_DefaultNum");
        }
    }

    /// <summary>
    /// Pins pitch toward 0 (center targets are 0/0) for one second, then clears every flag so the
    /// ±82.5 defaults return.
    /// </summary>
    public IEnumerator _LookAt_DefaultNum()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = true;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;
        yield return new WaitForSeconds(1f);
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;

    }

    /// <summary>
    /// Maps an eulerAngles value in 0..360 to -180..180. For example, 350 % 360 = 350, which is
    /// above 180, so it returns -10; 180 stays 180. C# % keeps the sign of the left operand, so a
    /// negative input is not shifted up.
    /// </summary>
    private static float WrapAngle(float angle)
    {
        angle %= 360;
        if (angle > 180)
            return angle - 360;

        return angle;
    }

    // Update is called once per frame
    void Update()
    {
        // Keyboard/mouse and any other device type use 25; a gamepad uses 250. With a slider of
        // 1.0, sensitivity becomes 25 or 250 degrees per unit of Look input per second.
        float temp_deviceMultiplierValue = 25f;
        if (MainSystemController.MainController._gameUIController.inputDeviceChangeHandler.currentControlDevice == OBVODEX.InputDeviceChangeHandler.ControlDeviceType.KeyboardAndMouse)
        {
            temp_deviceMultiplierValue = 25f;
        }
        else if (MainSystemController.MainController._gameUIController.inputDeviceChangeHandler.currentControlDevice == OBVODEX.InputDeviceChangeHandler.ControlDeviceType.Gamepad)
        {
            // Along with the larger multiplier, gamepad mode moves the system cursor to the
            // position given by the Look action's current value each frame.
            temp_deviceMultiplierValue = 250f;
            Vector2 temp_factor = new Vector2(1, 0);
            var temp_mousePos = UnityEngine.InputSystem.Mouse.current.position.ReadValue() + temp_factor;
            UnityEngine.InputSystem.Mouse.current.WarpCursorPosition(MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>());
        }

        // PlayerPrefs.GetFloat returns 0 when the key is missing, which makes sensitivity 0, and
        // then look input does not turn the camera.
        mouseSensitivity = PlayerPrefs.GetFloat("_SensitivityValue") * temp_deviceMultiplierValue;

        // Each frame starts a new 0.5 s tween from the live limit toward the target chosen in the
        // previous frame, so the limits ease in rather than jump.
        DOTween.To(() => clampAngle_Idle_Up, x => clampAngle_Idle_Up = x, clampAngle_Idle_Up_Transitional, clampAngle_Idle_Up_Transition_Speed);
        DOTween.To(() => clampAngle_Idle_Down, x => clampAngle_Idle_Down = x, clampAngle_Idle_Down_Transitional, clampAngle_Idle_Down_Transition_Speed);

        // The clamp is [-up, down], so a pair with equal magnitude and opposite sign pins pitch.
        // For lookAt_Ground, up -45 and down 45 give Clamp(rotX, 45, 45), which is 45 degrees
        // down. Sky values pin pitch negative, which is up.
        if (lookAt_Ground_DirectDown)
        {
            clampAngle_Idle_Up_Transitional = -70;
            clampAngle_Idle_Down_Transitional = 70;
        }
        else if (lookAt_Ground_DirectDown2x)
        {
            clampAngle_Idle_Up_Transitional = -90;
            clampAngle_Idle_Down_Transitional = 90;
        }
        else if (lookAt_Sky_DirectUp)
        {
            clampAngle_Idle_Up_Transitional = 45;
            clampAngle_Idle_Down_Transitional = -45;
        }
        else if (lookAt_Sky_DirectUp2x)
        {
            clampAngle_Idle_Up_Transitional = 80;
            clampAngle_Idle_Down_Transitional = -80;
        }
        else if (lookAt_Ground)
        {
            clampAngle_Idle_Up_Transitional = -45;
            clampAngle_Idle_Down_Transitional = 45;
        }
        else if (lookAt_GroundLow)
        {
            clampAngle_Idle_Up_Transitional = -25;
            clampAngle_Idle_Down_Transitional = 25;
        }
        else if (lookAt_Center)
        {
            // Both 0 pins pitch level.
            clampAngle_Idle_Up_Transitional = 0;
            clampAngle_Idle_Down_Transitional = 0;
        }
        else
        {
            // With no flag set, this returns to the ±82.5 range copied in Awake.
            clampAngle_Idle_Up_Transitional = clampAngle_Idle_Up_Default;
            clampAngle_Idle_Down_Transitional = clampAngle_Idle_Down_Default;
        }

    }

    /// <summary>
    /// Passing true disables look, and LateUpdate then unlocks and shows the cursor.
    /// </summary>
    public void LockCameraStatic(bool status)
    {
        mouseLookEnabled = !status;
    }

    /// <summary>
    /// Disables the PlayerController component when status is true. It sets the status to idle
    /// whether locking or unlocking.
    /// </summary>
    public void LockPlayerMovement(bool status)
    {
        _playerController.enabled = !status;
        _playerController.status = Status.idle;
    }

    
    /// <summary>
    /// Starts an external correction. It records the current pitch, wrapped, as the tween's start
    /// and exactVal as its target. rotX is stored unwrapped here, but LateUpdate's correction
    /// branch rewrites it wrapped every frame before returning.
    /// </summary>
    public void setStartCameraExternalCorrection(float exactVal)
    {
        doReRotation_CamAngle = WrapAngle(transform.rotation.eulerAngles.x);
        doReRotation_CamAngleVal = exactVal;
        rotX = transform.rotation.eulerAngles.x;
        rotY = transform.rotation.eulerAngles.y;
        is_in_DoReRotation_State = true;
    }

    /// <summary>
    /// Ends the correction with rotX wrapped, so later clamps see -10 rather than 350. Otherwise
    /// 350 would be clamped to 82.5, a sudden look down.
    /// </summary>
    public void setEndCameraExternalCorrection()
    {
        doReRotation_CamAngle = WrapAngle(transform.rotation.eulerAngles.x);
        doReRotation_CamAngleVal = 0;
        rotX = WrapAngle(transform.rotation.eulerAngles.x);
        rotY = transform.rotation.eulerAngles.y;
        is_in_DoReRotation_State = false;

    }

    /// <summary>
    /// Retargets a running correction. The tween restarts from the camera's current pitch toward
    /// the new exactVal.
    /// </summary>
    public void setUpdateCameraExternalCorrection(float exactVal)
    {
        doReRotation_CamAngle = WrapAngle(transform.rotation.eulerAngles.x);
        doReRotation_CamAngleVal = exactVal;
    }

    /// <summary>
    /// Clears the look-at flags so the ±82.5 defaults apply, then turns on bounded yaw around the
    /// body.
    /// </summary>
    public void setCameraUpdateFreeLookStart()
    {
        _LookAt_Default(false);
        is_in_DoReRotation_StateFreeLook = true;
    }
    public void setCameraUpdateFreeLookEnd()
    {
        is_in_DoReRotation_StateFreeLook = false;
    }
    /// <summary>
    /// Leaves free-look and clears any look-at flag in one call.
    /// </summary>
    public void setCameraExternalAnimationEnd()
    {
        _LookAt_Default(false);
        is_in_DoReRotation_StateFreeLook = false;
    }

    /// <summary>
    /// Runs after Update, so it uses the limits tweened this frame. Game over frees the cursor and
    /// leaves the camera alone. Disabled look frees the cursor and applies only re-clamping or
    /// free-look. Enabled look handles correction, then zoom or tool FOV, then input.
    /// </summary>
    void LateUpdate()
    {

        if (!_camFollower.gameOverMode)
        {
            if (!mouseLookEnabled)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                // Marker mode narrows the FOV by 5. With a slider at 70, the target is 65.
                if (MainSystemController.MainController.utilityController._isMarkerModeActive)
                {
                    DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue") - 5, (fovTransitionTimeFactor * Time.deltaTime)).SetEase(Ease.Linear);
                }
                else if (MainSystemController.MainController.utilityController.isOverlayUIFillPanel)
                {
                    // The overlay panel narrows the FOV by 5, by 8 with Shift, or by 12 with Ctrl.
                    // Shift is checked first, so holding both gives 8.
                    int temp_num = 5;
                    if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("LeftShift").IsPressed() || MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RightShift").IsPressed())
                    {
                        temp_num = 8;
                    }
                    else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("LeftCtrl").IsPressed() || MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RightCtrl").IsPressed())
                    {
                        temp_num = 12;
                    }
                    DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue") - temp_num, (fovTransitionTimeFactor * Time.deltaTime)).SetEase(Ease.Linear);
                }
                else
                {
                    DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue"), (fovTransitionTimeFactor * Time.deltaTime)).SetEase(Ease.Linear);
                }


                // While the hand flashlight flag or the open backpack is set, this branch leaves
                // the rotation untouched.
                if (_AnimationController.handFlashLightWeightFlag == false && _AnimationController.isBackPackOpen == false)
                {
                    if ((is_in_DoReRotation_StateFreeLook) == false)
                    {
                        // Without free-look, input is ignored. Pitch is only re-clamped to the
                        // live limits and yaw kept, so look-at flags can still tilt the view.
                        rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);
                        if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                        {
                            // Only the built rotation is negated, and rotX keeps its un-inverted
                            // value. The clamp therefore applies before inversion.
                            Quaternion localRotation = Quaternion.Euler(rotX * -1, this.transform.eulerAngles.y, 0.0f);
                            this.transform.rotation = localRotation;
                        }
                        else
                        {
                            Quaternion localRotation = Quaternion.Euler(rotX, this.transform.eulerAngles.y, 0.0f);
                            this.transform.rotation = localRotation;
                        }

                    }
                    else if (is_in_DoReRotation_StateFreeLook)
                    {
                        float mouseX = 0, mouseY = 0;
                        mouseX = MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().x;
                        // Y is negated so pushing up lowers rotX, which pitches the camera up.
                        mouseY = -MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().y;

                        // Degrees added equal input × sensitivity × frame time, which makes the
                        // turn rate independent of frame rate for stick-style input.
                        rotY += mouseX * mouseSensitivity * Time.deltaTime;
                        rotX += mouseY * mouseSensitivity * Time.deltaTime;
                        rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);
                        // Keeps yaw within -55..+50 degrees of the body, measured along the
                        // shortest arc. For example, with the body at 10 and rotY at 80,
                        // DeltaAngle gives 70, which clamps to 50, so rotY becomes 60.
                        rotY = characterBody.transform.rotation.eulerAngles.y + Mathf.Clamp(Mathf.DeltaAngle(characterBody.transform.rotation.eulerAngles.y, rotY), -55, 50);

                        if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                        {
                            Quaternion localRotation = Quaternion.Euler(rotX * -1, rotY, 0.0f);
                            this.transform.rotation = localRotation;
                        }
                        else
                        {
                            Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
                            this.transform.rotation = localRotation;
                        }

                    }
                }

            }

            else if (mouseLookEnabled)
            {

                // Locked and then Confined are assigned in sequence, and the last assignment is
                // the state left in effect.
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.lockState = CursorLockMode.Confined;

                // A fresh 0.5 s tween per frame eases pitch toward the correction target while yaw
                // follows the body. rotX/rotY are synced so input resumes from this pose once the
                // flag clears.
                if (is_in_DoReRotation_State)
                {
                    DOTween.To(() => doReRotation_CamAngle, x => doReRotation_CamAngle = x, doReRotation_CamAngleVal, clampAngle_Idle_Down_Transition_Speed);
                    Quaternion localRotation = Quaternion.Euler(doReRotation_CamAngle, characterBody.transform.rotation.eulerAngles.y, 0.0f);
                    this.transform.rotation = localRotation;
                    rotX = WrapAngle(transform.rotation.eulerAngles.x);
                    rotY = transform.rotation.eulerAngles.y;
                    return;
                }

                if ((is_in_DoReRotation_State) == false)
                {
                    // In interact zoom mode, holding the right mouse button (legacy Input) narrows
                    // the FOV to fovCompassModeVal. Both cases apply input and turn the body here,
                    // and the later input block skips zoom mode.
                    if (_AnimationController != null && _AnimationController.interactZoomMode)
                    {
                        if (Input.GetMouseButton(1))
                        {
                            DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, fovCompassModeVal, fovTransitionTimeFactor * Time.deltaTime).SetEase(Ease.Linear);

                            float mouseX = 0, mouseY = 0;
                            mouseX = MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().x;
                            mouseY = -MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().y;

                            rotY += mouseX * mouseSensitivity * Time.deltaTime;
                            rotX += mouseY * mouseSensitivity * Time.deltaTime;
                            rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);

                            if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX * -1, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }
                            else
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }

                            //body follow camera
                            if (characterBody)
                            {
                                // Lerp t is deltaTime × 35, which is about 0.58 at 60 fps.
                                // Quaternion.Lerp clamps t to 1, so below about 35 fps the body
                                // snaps straight to the camera's yaw.
                                characterBody.transform.rotation = Quaternion.Lerp(characterBody.transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * 35);

                            }

                        }

                        else
                        {

                            DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue"), fovTransitionTimeFactor * Time.deltaTime).SetEase(Ease.Linear);

                            float mouseX = 0, mouseY = 0;
                            mouseX = MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().x;
                            mouseY = -MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().y;

                            rotY += mouseX * mouseSensitivity * Time.deltaTime;
                            rotX += mouseY * mouseSensitivity * Time.deltaTime;
                            rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);

                            if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX * -1, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }
                            else
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }


                            if (characterBody)
                            {
                                characterBody.transform.rotation = Quaternion.Lerp(characterBody.transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * 35);

                            }



                        }
                    }
                    else if (_AnimationController != null && _AnimationController.interactZoomMode == false)
                    {
                        // Outside zoom, only the FOV is set here. Holding any of these tools
                        // narrows it by 2, and input is applied in the block below.
                        if (MainSystemController.MainController.utilityController._isBroomActive || MainSystemController.MainController.utilityController._isPaintRollerActive || MainSystemController.MainController.utilityController._isGarbageBagActive || MainSystemController.MainController.utilityController._isFreshSprayActive || MainSystemController.MainController.utilityController._isClubActive)
                        {
                            DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue") - 2, fovTransitionTimeFactor * Time.deltaTime).SetEase(Ease.Linear);

                        }
                        else
                        {
                            DOTween.To(() => _Camera.fieldOfView, x => _Camera.fieldOfView = x, PlayerPrefs.GetFloat("_FOVSliderValue"), fovTransitionTimeFactor * Time.deltaTime).SetEase(Ease.Linear);

                        }
                    }



                    // This runs after the zoom block and is skipped in zoom mode, which has
                    // already applied input. When the flashlight weight flag is on outside an
                    // external animation, neither branch runs and the view holds still.
                    if ((is_in_External_Animation == false) && (_AnimationController.handFlashLightWeightFlag == false) && (_AnimationController.interactZoomMode == false))
                    {

                        // Same input handling as the zoom branch: Y negated, sensitivity ×
                        // deltaTime, pitch clamped to the live limits.
                        float mouseX = 0, mouseY = 0; ;
                        mouseX = MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().x;
                        mouseY = -MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().y;

                        rotY += mouseX * mouseSensitivity * Time.deltaTime;
                        rotX += mouseY * mouseSensitivity * Time.deltaTime;
                        rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);

                        if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                        {
                            Quaternion localRotation = Quaternion.Euler(rotX * -1, rotY, 0.0f);
                            this.transform.rotation = localRotation;
                        }
                        else
                        {
                            Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);

                            this.transform.rotation = localRotation;

                        }


                        //body follow camera
                        if (characterBody)
                        {
                            // Same follow rule as in zoom mode: the body turns toward the camera's
                            // yaw with Lerp t = deltaTime × 35.
                            characterBody.transform.rotation = Quaternion.Lerp(characterBody.transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * 35);

                        }


                    }
                    else if (is_in_External_Animation == true)
                    {



                        // As in the disabled-look branch, pitch is only re-clamped and yaw kept
                        // while the animation drives the view.
                        if ((is_in_DoReRotation_StateFreeLook) == false)
                        {
                            rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);
                            if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX * -1, this.transform.eulerAngles.y, 0.0f);
                                this.transform.rotation = localRotation;
                            }
                            else
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX, this.transform.eulerAngles.y, 0.0f);
                                this.transform.rotation = localRotation;
                            }

                        }
                        else if (is_in_DoReRotation_StateFreeLook)
                        {
                            float mouseX = 0, mouseY = 0;
                            mouseX = MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().x;
                            mouseY = -MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>().y;

                            rotY += mouseX * mouseSensitivity * Time.deltaTime;
                            rotX += mouseY * mouseSensitivity * Time.deltaTime;
                            rotX = Mathf.Clamp(rotX, -clampAngle_Idle_Up, clampAngle_Idle_Down);
                            // Yaw may swing up to freeLookAngle (70) either side of the body. With
                            // the body at 0 and rotY at 100, the offset clamps to 70.
                            rotY = characterBody.transform.rotation.eulerAngles.y + Mathf.Clamp(Mathf.DeltaAngle(characterBody.transform.rotation.eulerAngles.y, rotY), -freeLookAngle, freeLookAngle);

                            if (PlayerPrefs.GetInt("_InvertedMouseToggleValue") == 1)
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX * -1, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }
                            else
                            {
                                Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
                                this.transform.rotation = localRotation;
                            }

                        }

                    }




                }



            }
        }

        else if (_camFollower.gameOverMode == true)
        {
            // In game-over mode the cursor is freed and no rotation is written.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

    }

    /// <summary>
    /// Clears all seven flags, which sends Update's targets back to the ±82.5 defaults.
    /// CameraDirectorNum calls it before setting a flag and again after its wait.
    /// </summary>
    public void AllCamAnglesReset()
    {
        lookAt_Ground_DirectDown = false;
        lookAt_Ground = false;
        lookAt_Center = false;
        lookAt_Ground_DirectDown2x = false;
        lookAt_Sky_DirectUp = false;
        lookAt_Sky_DirectUp2x = false;
        lookAt_GroundLow = false;

    }
}
