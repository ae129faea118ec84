/*
 * Once the local player exists, hands scene-owned UI objects, cursor pieces and camera scripts to
 * that player's components and to the shared MainSystemController. Awake caches the manager found
 * under the name "GameManager"; its thisClient_MainPlayer is the source of every player-side
 * lookup. Update polls the "startInitFlag" preference each frame and does the wiring only while it
 * equals 1, then writes 0, so there is one run each time other code sets the flag. The player's
 * AnimationController is stored first because later steps read it back from the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerGameManager : MonoBehaviour
{
    public Photon.Pun.Demo.Asteroids.AsteroidsGameManager _LegacyManager;
    public GameObject interactObjectCanvas;
    public GameObject interactObjectZoomUI;
    public GameObject handFlashlightCanvas;
    public GameObject fightModeCanvas;
    public GameObject handFlashlightZoomUI;
    public GameObject interactObjectPickUpUI;
    public Image interactObjectPickUpUIFilledBar;
    public Image GiveUpUIFilledBar;
    public GameObject sitChairInteractionCanvas;
    public GameObject sleepingCanvas;
    public GameObject weatherManager;
    public GameObject unconsciousCanvas;
    public Text unconsciousCountdown;
    /// <summary>
    /// Passed, with cursorRoot and cursorCanvas, to the player's InputDeviceChangeHandler during
    /// the flagged setup.
    /// </summary>
    public UnityEngine.InputSystem.UI.CustomVirtualMouse virtualCursor;
    public GameObject cursorRoot;
    public Canvas cursorCanvas;
    public bool asyncGameLoader;
    public GameObject aimDot_UI;
    /// <summary>
    /// Only elements 0 and 1 are copied to the player, so both this array and the player's own
    /// Weapons_UI need at least two entries.
    /// </summary>
    public GameObject[] Weapons_UI;
    private void Awake()
    {
        _LegacyManager = GameObject.Find("GameManager").GetComponent<Photon.Pun.Demo.Asteroids.AsteroidsGameManager>();
    }

    void Start()
    {

    }

    private void InitMultiplayerGame()
    {
    }


    // Update is called once per frame
    void Update()
    {   //Init Property
        // Because the request goes through PlayerPrefs, any code can trigger setup without a
        // reference to this object; an unset key reads as 0, so nothing happens until the key is
        // set to 1.
        if(PlayerPrefs.GetInt("startInitFlag") == 1){
        //Reference For Controller 
        MainSystemController.MainController._animationController = _LegacyManager.thisClient_MainPlayer.GetComponent<AnimationController>();
        MainSystemController.MainController._animationController.gameObject.GetComponent<OBVODEX.InputDeviceChangeHandler>().customVirtualMouse = virtualCursor;
        // These three lines and the PlayerInput lookup below read _animationController after it
        // is set to the local player above.
        MainSystemController.MainController._animationController.gameObject.GetComponent<OBVODEX.InputDeviceChangeHandler>().cursorRoot = cursorRoot;
        MainSystemController.MainController._animationController.gameObject.GetComponent<OBVODEX.InputDeviceChangeHandler>().cursorCanvas = cursorCanvas;
        //Player Input
        MainSystemController.MainController._gameUIController._playerInput = MainSystemController.MainController._animationController.GetComponent<UnityEngine.InputSystem.PlayerInput>();
        #region Animator Controller Reference
        MainSystemController.MainController._animationController = _LegacyManager.thisClient_MainPlayer.GetComponent<AnimationController>();
        MainSystemController.MainController._animationController.interactObjectCanvas = interactObjectCanvas;
        MainSystemController.MainController._animationController.interactObjectZoomUI = interactObjectZoomUI;
        MainSystemController.MainController._animationController.unconsciousCanvas = unconsciousCanvas;
        MainSystemController.MainController._animationController.unconsciousCountdown = unconsciousCountdown;
        MainSystemController.MainController._animationController.handFlashlightCanvas = handFlashlightCanvas;
        MainSystemController.MainController._animationController.fightModeCanvas = fightModeCanvas;
        MainSystemController.MainController._animationController.handFlashlightZoomUI = handFlashlightZoomUI;
        MainSystemController.MainController._animationController.interactObjectPickUpUI = interactObjectPickUpUI;
        MainSystemController.MainController._animationController.interactObjectPickUpUIFilledBar = interactObjectPickUpUIFilledBar;
        MainSystemController.MainController._animationController.GiveUpUIFilledBar = GiveUpUIFilledBar;
        MainSystemController.MainController._animationController.sitChairInteractionCanvas = sitChairInteractionCanvas;
        MainSystemController.MainController._animationController.sleepingCanvas = sleepingCanvas;
        MainSystemController.MainController._animationController.aimDot_UI = aimDot_UI;
        MainSystemController.MainController._animationController.Weapons_UI[0] = Weapons_UI[0];
        MainSystemController.MainController._animationController.Weapons_UI[1] = Weapons_UI[1];
        // The sound system plays through the local player's AudioSource.
        MainSystemController.MainController._SoundSystem.s = _LegacyManager.thisClient_MainPlayer.GetComponent<AudioSource>();
        #endregion
        #region UI Reference
        MainSystemController.MainController._gameUIController.inputDeviceChangeHandler = MainSystemController.MainController._animationController.GetComponent<OBVODEX.InputDeviceChangeHandler>();
        #endregion
        #region Processing Object Reference Of Camera MouseLook Script
        // MouseLook is dereferenced right away, so the main camera must carry it or the rest of
        // the setup throws before the flag is cleared.
        camFollower referenceOfCamFollower = Camera.main.gameObject.GetComponent<camFollower>();
        MainSystemController.MainController._animationController._camFollower = referenceOfCamFollower;
        MouseLook referenceOfMouseLook = Camera.main.gameObject.GetComponent<MouseLook>();
        // MouseLook is pointed at the player's body, its PlayerController, that controller's head
        // joint and the animation controller.
        referenceOfMouseLook.characterBody = _LegacyManager.thisClient_MainPlayer;
        referenceOfMouseLook._playerController = _LegacyManager.thisClient_MainPlayer.GetComponent<PlayerController>();
        referenceOfMouseLook.headJointObj = _LegacyManager.thisClient_MainPlayer.GetComponent<PlayerController>().headJointObj;
        referenceOfMouseLook._AnimationController = MainSystemController.MainController._animationController;
        #endregion
        #region Processing Weaponry Reference 
        // Looked up by scene object name; if no object has that name, Find returns null and that
        // null is stored.
        _LegacyManager.thisClient_MainPlayer.GetComponent<PlayerController>().dummyMain_RotateObject = GameObject.Find("dummyMain_RotateObject");
        #endregion
        // Clearing the flag last keeps setup to a single frame; an exception earlier in the block
        // skips this line, so the block runs again next frame.
        PlayerPrefs.SetInt("startInitFlag",0);
        }
    }
}
