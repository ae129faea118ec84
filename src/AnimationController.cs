/*
 * Drives the player character's animation and keeps other clients' copies in step through Photon
 * RPCs. It sets Animator parameters and triggers, blends animator layers every frame, and tweens
 * IK hand weights with DOTween so the hands follow held props such as the compass, watch and
 * flashlight. Interactions such as eating, drinking, throwing, punching and sitting run as
 * coroutines: they raise animator values, mark the camera as being in an external animation, wait
 * fixed timings and then restore the state. Update runs only for the owning view and handles
 * crouch input, the aim-dot and weapon UI, locomotion parameters and the controller's crouch
 * height. Awake registers this component with MainSystemController, and Start caches IK start
 * positions and sets up collider exclusions.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Events;

//AnimationController class is the most important class to the animation states of the player .
public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// Created in Awake. Unity runs Awake before OnEnable, so the instance already exists when
    /// OnEnable calls Enable on it.
    /// </summary>
    public PlayerInputActions _PlayerInputActions;
    /// <summary>
    /// Collects every IK weight tween started by the compass, watch and flashlight RPCs.
    /// KillIKTweens stops them before a new set begins, so two tweens never drive the same weight
    /// toward different targets.
    /// </summary>
    public List<Tween> IK_Tween = new List<Tween>();
    public GameObject pickPoint_Left;
    public GameObject pickPoint_Right;
    public GameObject pickPoint_LeftLegacyTransform;
    public GameObject pickPoint_RightLegacyTransform;
    public GameObject buildItemPickPoint;

    /// <summary>
    /// Fetched in Awake. IsMine decides whether Start sets up collision exclusions and whether
    /// Update does anything at all.
    /// </summary>
    public PhotonView photonView;

    /// <summary>
    /// Interact_With_ObjectNum and playEndCampChair_InteractionFuncNum read this field rather than
    /// their own argument, so it must already point at the current item when they run.
    /// </summary>
    public InteractableItem Interactable_Object;

    public GameObject getClosestPoint_InteractCube;

    public GameObject objectDropPoint;

    /// <summary>
    /// While true, Update zeroes the locomotion and crouch parameters and CrouchPlayer ignores
    /// requests. It is cleared by animationEndPhase and at the end of the throw coroutine.
    /// </summary>
    public bool IsInteracting;

    /// <summary>
    /// Raised by Interact_With_ObjectNum for non-immediate interactions. The matching
    /// animationEnded is raised by animationEndPhase.
    /// </summary>
    [HideInInspector] public UnityEvent animationStarted;
    [HideInInspector] public UnityEvent animationEnded;

    public bool inGamePauseMenuOpenStatement;

    public InventoryManager _inventoryManager;

    /// <summary>
    /// One-shot latch for the stop pose. Moving re-arms it to true. On the first idle frame after
    /// that, Update picks IsRightLegUp from the foot heights and clears the latch, so the leg
    /// choice is made once per stop and not on every idle frame.
    /// </summary>
    public bool stopPhaseBool = true;

    public GameObject target_Head;

    public GameObject[] specificAnimationObjects;


    /// <summary>
    /// Holds an Animator despite its name. Start assigns it from this GameObject, and every
    /// parameter and layer call in the file goes through it.
    /// </summary>
    public Animator _AnimationController;


    public Animator _fakeAnimationController;

    public GameObject _LeftFootBone;

    public GameObject _RightFootBone;

    /// <summary>
    /// Scaled by 1.25 for the tween that returns the direction factor to 0. With the default 0.35
    /// the tween lasts 0.4375 s.
    /// </summary>
    public float PlayerRotationWalkDirectionTransitionTime = 0.35f;
    /// <summary>
    /// Tweened toward 0 while idle or interacting, and written to the InputDirection float every
    /// frame in Update.
    /// </summary>
    private float PlayerRotationWalkDirectionFactor = 0f;


    public TMP_Text playerCanvasText;

    public Animator _IDLE_AnimationController;

    public RuntimeAnimatorController _CharacterController_H;


    public GameObject _Sitting_Campfire_Obj;

    public GameObject _InteractionObject;

    public GameObject _CookFire_MarshmallowRaw_Obj;
    public GameObject _CookFire_MarshmallowCooked_Obj;
    public GameObject _CookFire_Stick_Marshmallow_Obj;

    public GameObject _StartFire_Lighter_1_Obj;

    public GameObject _AddtoLogBone_Fire_1Obj;

    public GameObject _PokeStickBone_Fire_1Obj;

    public GameObject _DrinkPuddle_OnStandObj;

    public GameObject _SharpenStick_OnCampFire_Obj;

    public GameObject _StartFishingRodObj;

    public GameObject _StartFishingFishObj;

    public GameObject _LogChopper;

    public GameObject _KnifeCut_Low_Obj;

    public GameObject _KnifeCut_Low2_Obj;

    public GameObject _KnifeCut_High_Obj;

    public GameObject _KnifeCut_High2_Obj;

    public GameObject _Chopping_Trees_Axe_Obj;
    public GameObject _C_Axe;

    public GameObject _Hammering_Ground_Obj;

    public GameObject _PickUp_ItemObj;

    public GameObject _PutDown_ItemObj;

    public GameObject _SkinPrey_ItemObj;


    public GameObject BackPack_RealObj;
    public GameObject BackPack_DummyObj;
    //Ground props
    public GameObject _Shovel_Obj;


    //----------------
    public bool isBackPackOpen;

    /// <summary>
    /// When true, Update hides the aim dot, ignores crouch input and skips the normal locomotion
    /// parameter updates.
    /// </summary>
    public bool isPlayerUnconscious;

    //EatInteractions

    public GameObject _Eat_apple;

    public GameObject _Eat_cannedfood1loaded;

    public GameObject _Eat_cannedfood2loaded;

    public GameObject _Eat_cigarettes;

    public GameObject _Eat_fishcooked;

    public GameObject _Eat_fishraw;

    public GameObject _Eat_meatcooked;

    public GameObject _Eat_meatraw;

    public GameObject _Eat_mushroom1;

    public GameObject _Eat_mushroom2;

    public GameObject _Eat_pillsbottle1;

    public GameObject _Eat_pillsbottle2;

    public GameObject _Eat_tunaloaded;
    public GameObject _Eat_berry;
    public GameObject _Eat_chocolate;

    public GameObject _Eat_pricklypear;

    public GameObject _Eat_cookedMarshmallow;

    //DrinkInteractions

    public GameObject _Drink_beerbottle1;
    public GameObject _Drink_beerbottle2;
    public GameObject _Drink_soda;
    public GameObject _Drink_waterbottle1;
    public GameObject _Drink_waterbottle2;
    public GameObject _CupOfCoffee;
    public GameObject _CupOfSoup;

    public GameObject aimDot_UI;

    public GameObject[] Weapons_UI;

    //==========================- UTILITIES -=====================//
    //Sleeping Interaction
    public GameObject sleepingCanvas;

    private bool isSleeping;


    public GameObject interactObjectCanvas;
    public GameObject interactObjectZoomUI;
    public GameObject interactObjectPickUpUI;

    public Image interactObjectPickUpUIFilledBar;

    public Image GiveUpUIFilledBar;

    public bool interactZoomMode;
    public GameObject fightModeCanvas;


    public GameObject unconsciousCanvas;

    public Text unconsciousCountdown;
    public int unconsciousCountdownTime;

    //Handhold flashlight
    public GameObject handFlashlightCanvas;
    public GameObject handFlashlightZoomUI;

    //Sit Chair interaction UI
    public GameObject sitChairInteractionCanvas;


    private bool menuEscInputVal = true;


    public PlayerController _Controller;
    public FillSoundController _FillSoundController;


    /// <summary>
    /// Update polls its crouch value every frame to toggle crouching.
    /// </summary>
    public PlayerInput
        _playerInput; //this component is used as Editor Input | important to do any action with any button


    public VaultMovement _VaultMovement;


    public GrabLedgeMovement _GrabLedgeMovement;

    public ClimbLedgeMovement _ClimbLedgeMovement;

    public int[] crouchInputDirections;

    public MouseLook _camMovement;


    public camFollower _camFollower;
    /// <summary>
    /// Duration of every IK weight tween in the toggle RPCs. With 0.75, a weight moving from 0 to 1
    /// gets there in 0.75 s.
    /// </summary>
    public float ikHandSmoothSequenceTime = 0.75f;
    //IK

    public PlayerMovement _playerMovement;

    public GameObject legacy_IK_RightObj;
    public GameObject legacy_IK_LeftObj;

    public GameObject LeftHelperBoneObject;
    public GameObject RightHelperBoneObject;

    public GameObject IK_LeftHand; //this is the 3d obj which represent the pos of client's left hand
    public GameObject IK_RightHand; //this is the 3d obj which represent the pos of client's right hand
    public GameObject compassIK_RightObj;
    public GameObject compassIK_LeftObj;
    private Vector3 LeftIK_StartPosition;
    private Vector3 RightIK_StartPosition; //these 2 Vector 3 will store the start pos for IK and to help me to reset it after make some changes to these IK

    /// <summary>
    /// Remote copies in compass mode aim their hands at these offset objects. The owning copy
    /// instead uses compassIK_RightObj and compassIK_LeftObj, repositioned at toggle time.
    /// </summary>
    public GameObject IK_Compass_OffsetLeftLegacy;
    public GameObject IK_Compass_OffsetRightLegacy;

    public GameObject IK_Custom_OffsetLeftLegacy;
    public GameObject IK_Custom_OffsetRightLegacy;

    public GameObject flashlightIK_RightObj;

    public GameObject watchIK_LeftObj;

    public IKControl _IKController;
    /// <summary>
    /// Duration of the move and rotate tweens that place the player on a chair. The sit coroutine
    /// waits the same time before starting the sit animation.
    /// </summary>
    public float InteractionReArrangeTimeFactor = 0.75f;
    private bool canExternalAnimationStartFlag;
    //IK


    private Vector3 PlayerStartPosition;
    public GameObject trashPosition;

    /// <summary>
    /// Set by playStartCampChair_InteractionFunc to the chair being used.
    /// </summary>
    public GameObject lastSittingChair;




    public GameObject CustModel_Male;
    public GameObject CustModel_Female;
    /// <summary>
    /// Captured from the CharacterController in Start and used as the standing height. Update lerps
    /// the height toward this value, or toward 0.75 times it while crouching.
    /// </summary>
    public float startHeight;

    public float startCenter;

    /// <summary>
    /// The player's CharacterController. It is resized each frame in Update and disabled while a
    /// chair tween moves the transform.
    /// </summary>
    private CharacterController ch;

    public bool isGameLocalLoaded; //if the game is locally loaded and will use the save data after that or not//

    public GameObject meleeAxe;
    /// <summary>
    /// Drives animator layer 4 toward a weight of 0.5 while true and back toward 0 while false.
    /// </summary>
    public bool placementLayerWeightFlag;
    public bool watchLayerWeightFlag;
    /// <summary>
    /// Set by enableFightMode and cleared by disableFighttMode. It picks the axe weapon icon and is
    /// switched off by the other hand modes, eating, drinking and crouching.
    /// </summary>
    public bool fightModeLayerWeightFlag;

    /// <summary>
    /// Drives animator layer 8 toward weight 1 while true. It also selects the fist weapon icon.
    /// </summary>
    public bool fistModeLayerWeightFlag;

    /// <summary>
    /// SmoothDamp velocity state, one per layer. Each is shared by the rising and falling branch of
    /// its layer, so reversing direction mid-blend carries the current speed over instead of
    /// restarting from rest.
    /// </summary>
    private float placementLayerWeightVelocity;
    private float clubLayerWeightVelocity;
    private float fistLayerWeightVelocity;

    public GameObject _CompassObject;

    public GameObject _MapObject;

    public GameObject _HandFlashLightObject;

    public GameObject _ThrownObject;
    public GameObject _AxeThrownObject;
    public GameObject _HandFlashLightLightObject;

    /// <summary>
    /// True while the hand flashlight mode is active. It blocks crouching through CrouchPlayer and
    /// keeps the aim dot from being hidden by Update.
    /// </summary>
    public bool handFlashLightWeightFlag;

    private bool isHandFlashLightOpen;


    void OnEnable()
    {
        // Ties the input actions' lifetime to the component's enabled state. OnDisable disables
        // them again.
        _PlayerInputActions.Enable();
    }

    void OnDisable()
    {
        _PlayerInputActions.Disable();
    }

    /// <summary>
    /// Registers this component and the PickupManager with MainSystemController before any Start
    /// runs. Camera.main must resolve to a camera tagged MainCamera here, otherwise reading its
    /// MouseLook fails.
    /// </summary>
    public void Awake()
    {
        _PlayerInputActions = new PlayerInputActions();
        _camMovement = Camera.main.gameObject.GetComponent<MouseLook>();
        _Controller = GetComponent<PlayerController>();
        _playerInput = GetComponent<PlayerInput>();
        _playerMovement = GetComponent<PlayerMovement>();

        MainSystemController.MainController.pickupManager = GetComponent<PickupManager>();
        MainSystemController.MainController._animationController = this;
        photonView = GetComponent<PhotonView>();
    }


    /// <summary>
    /// Called from Update when a local start is requested. PlayerPrefs.GetInt returns 0 for a
    /// missing key, so with no isGameRunningFromSaveFile entry a new game is started. Otherwise the
    /// slot named in currentSaveSlot is loaded.
    /// </summary>
    public void InitializeSave()
    {
        if (PlayerPrefs.GetInt("isGameRunningFromSaveFile") == 0)
        {
            MainSystemController.MainController.saveSystem.StartNewGame();
        }
        else
        {
            MainSystemController.MainController.saveSystem.LoadGame(PlayerPrefs.GetString("currentSaveSlot"));
        }
    }

    /// <summary>
    /// Runs on every copy of the player: it caches controller sizes, IK start positions and the
    /// Animator. The collision setup after the IsMine check happens only for the owning client.
    /// </summary>
    void Start()
    {
        ch = GetComponent<CharacterController>();
        startHeight = ch.height;
        startCenter = ch.center.y;
        PlayerStartPosition = transform.position;

        // Resets these interaction modes to 0 each time a player object starts, so a value left
        // over from an earlier session is not picked up.
        PlayerPrefs.SetInt("CraftInteractionMode", 0);
        PlayerPrefs.SetInt("CraftingPanelMode", 0);

        PlayerPrefs.SetInt("BackPackInteractionMode", 0);


        // Cleared here so that Update calls InitializeSave only after something writes 1 to this
        // key after Start.
        PlayerPrefs.SetInt("isGameLocalStartFlag", 0);


        _AnimationController = gameObject.GetComponent<Animator>();
        _IKController = GetComponent<IKControl>();
        // Read before any IK tween or target change, so Reset_IK_Hand_Objects can restore the
        // untouched local positions.
        LeftIK_StartPosition = IK_LeftHand.transform.localPosition;
        RightIK_StartPosition = IK_RightHand.transform.localPosition;

        _inventoryManager = FindObjectOfType<InventoryManager>();




        // Remote copies stop here. The collision exclusions below are set up only on the client
        // that owns this player.
        if (!photonView.IsMine)
        {
            return;
        }

        if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") != 1)
        {
            PlayerPrefs.GetInt("isPlayModeMultiplayer");
        }


        // Keeps the axe's box collider from hitting the player's own CharacterController and the
        // child colliders named TriggerLayer and DisplacementLayer. transform.Find returns null if
        // a child with that name is missing, and the GetComponent call on it then fails.
        Physics.IgnoreCollision(_C_Axe.GetComponent<BoxCollider>(),
            GetComponent<CharacterController>());
        Physics.IgnoreCollision(_C_Axe.GetComponent<BoxCollider>(),
            transform.Find("TriggerLayer").gameObject.GetComponent<BoxCollider>());
        Physics.IgnoreCollision(_C_Axe.GetComponent<BoxCollider>(),
            transform.Find("DisplacementLayer").gameObject.GetComponent<BoxCollider>());

        // These four loops each walk KickPunchColliderObjects, so every kick or punch box collider
        // ignores the controller, TriggerLayer, DisplacementLayer and the axe. With 3 such objects
        // that is 12 IgnoreCollision calls, plus the 3 axe calls above.
        for (int i = 0;
             i < GetComponent<DamageHandler>().KickPunchColliderObjects.Length;
             i++)
        {
            Physics.IgnoreCollision(
                GetComponent<DamageHandler>().KickPunchColliderObjects[i].GetComponent<BoxCollider>(),
                GetComponent<CharacterController>());
        }

        for (int i = 0;
             i < GetComponent<DamageHandler>().KickPunchColliderObjects.Length;
             i++)
        {
            Physics.IgnoreCollision(
                GetComponent<DamageHandler>().KickPunchColliderObjects[i].GetComponent<BoxCollider>(),
                transform.Find("TriggerLayer").gameObject.GetComponent<BoxCollider>());
        }

        for (int i = 0;
             i < GetComponent<DamageHandler>().KickPunchColliderObjects.Length;
             i++)
        {
            Physics.IgnoreCollision(
                GetComponent<DamageHandler>().KickPunchColliderObjects[i].GetComponent<BoxCollider>(),
                transform.Find("DisplacementLayer").gameObject.GetComponent<BoxCollider>());
        }

        for (int i = 0;
             i < GetComponent<DamageHandler>().KickPunchColliderObjects.Length;
             i++)
        {
            Physics.IgnoreCollision(
                GetComponent<DamageHandler>().KickPunchColliderObjects[i].GetComponent<BoxCollider>(),
                _C_Axe.GetComponent<BoxCollider>());
        }

        
    }

    /// <summary>
    /// Reads the saved character customisation JSON for the current gender. A characterGenderType
    /// of 0 selects characterData_MALE_Char.json and any other value selects
    /// characterData_FEMALE_Char.json inside persistentDataPath/charactersData. It returns null
    /// when the folder had to be created, when the file is missing, or when the file is empty.
    /// </summary>
    public string getPlayerCustomString()
    {
        string workPath = Application.persistentDataPath;
        string workFolder = string.Format("{0}/{1}", workPath, "charactersData");

        // On the first call the folder is only created. The read sits in the else branch, so that
        // call returns null even if a file could exist.
        if (!System.IO.Directory.Exists(workFolder))
        {
            System.IO.Directory.CreateDirectory(workFolder);
        }
        else
        {
            string filename = string.Format("{0}/characterData_{1}.json", workFolder,
                PlayerPrefs.GetInt("characterGenderType") == 0 ? "MALE_Char" : "FEMALE_Char");
            if (System.IO.File.Exists(filename))
            {
                string fileContent = System.IO.File.ReadAllText(filename);
                if (fileContent != string.Empty)
                {
                    return fileContent;
                }
            }
        }

        return null;
    }

    //Get the position of the player

    public Vector3 GetPlayerPosition()
    {
        return transform.position;
    }

    //public function to update the local position of the player

    public void SetPlayerPosition(Vector3 p)
    {
        transform.position = p;
    }

    /// <summary>
    /// Resolves the target by view id, so the name lands on that player's object whichever object
    /// received the RPC. PhotonView.Find returns null for an unknown id, which makes the assignment
    /// throw.
    /// </summary>
    [PunRPC]
    public void setPlayerCanvasName(int playerId, string playerName, int genderType, string customizeData)
    {
        PhotonView.Find(playerId).gameObject.GetComponent<AnimationController>().playerCanvasText.text = playerName;
        if (genderType == 0)
        {
        }
    }

    #region IK functions

    /// <summary>
    /// Returns both IK target objects to the local positions captured in Start and points the IK
    /// controller back at the legacy hand objects.
    /// </summary>
    public void Reset_IK_Hand_Objects()
    {
        IK_LeftHand.transform.localPosition = LeftIK_StartPosition;
        // The stored start values are local positions and are written back as local positions.
        IK_RightHand.transform.localPosition = RightIK_StartPosition;

        _IKController.rightHandObj = legacy_IK_RightObj.transform;
        _IKController.leftHandObj = legacy_IK_LeftObj.transform;
    }

    //disable all the consumable

    public void DisableEatProps()
    {
        // Hides every eat prop without checking which one is shown. This lets the false branch of
        // toggleEat_PropsRPC clear any item without knowing its id.
        _Eat_apple.SetActive(false);
        _Eat_cannedfood1loaded.SetActive(false);
        _Eat_cannedfood2loaded.SetActive(false);
        _Eat_cigarettes.SetActive(false);
        _Eat_fishcooked.SetActive(false);
        _Eat_fishraw.SetActive(false);
        _Eat_meatcooked.SetActive(false);
        _Eat_meatraw.SetActive(false);
        _Eat_mushroom1.SetActive(false);
        _Eat_mushroom2.SetActive(false);
        _Eat_pillsbottle1.SetActive(false);
        _Eat_pillsbottle2.SetActive(false);
        _Eat_tunaloaded.SetActive(false);
        _Eat_berry.SetActive(false);
        _Eat_chocolate.SetActive(false);
        _Eat_pricklypear.SetActive(false);
        _Eat_cookedMarshmallow.SetActive(false);
    }

    public void DisableDrinkProps()
    {
        // Hides every drink prop, used by the false branch of toggleDrink_PropsRPC.
        _Drink_beerbottle1.SetActive(false);
        _Drink_beerbottle2.SetActive(false);
        _Drink_soda.SetActive(false);
        _Drink_waterbottle1.SetActive(false);
        _Drink_waterbottle2.SetActive(false);
        _CupOfCoffee.SetActive(false);
        _CupOfSoup.SetActive(false);
    }

    public void play_Eat_OnStand(InventoryItem _inventoryItem)
    {
        // Started by name, so the string must match the coroutine's method name exactly, and the
        // item travels as the single object argument.
        StartCoroutine("play_Eat_OnStandNum", _inventoryItem);
    }

    /// <summary>
    /// Eating sequence. It drops hand modes, plays the Eat sound on all clients, sets _int_EatFood
    /// to 1, shows the prop on the other clients and locks the camera. At 4.5 s the prop is hidden.
    /// At 7.233 s (4.5 + 2.733) the parameter is cleared, the camera is released and the eat event
    /// fires.
    /// </summary>
    IEnumerator play_Eat_OnStandNum(InventoryItem _inventoryItem)
    {
        //disable modes
        if (handFlashLightWeightFlag)
        {
            disableHandFlashLightMode();
        }

        if (fightModeLayerWeightFlag)
        {
            disableFighttMode();
        }

        if (watchLayerWeightFlag)
        {
            disableWatchMode();
        }

        if (fistModeLayerWeightFlag)
        {
            disableFistMode();
        }


        // Sent through the controller's PhotonView to RpcTarget.All, so the sound also plays on
        // the sending client.
        _Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "Eat");
        playAnimatorTrigger("_Eat_OnStand");
        _AnimationController.SetInteger("_int_EatFood", 1);
        // RpcTarget.Others means only remote copies show the held prop. This coroutine does not
        // toggle the owner's own copy.
        photonView.RPC("toggleEat_PropsRPC", RpcTarget.Others, true,
            _inventoryItem.identifierName);
        _camMovement.is_in_External_Animation = true;

        yield return new WaitForSeconds(4.5f);


        photonView.RPC("toggleEat_PropsRPC", RpcTarget.Others, false,
            _inventoryItem.identifierName);
        // The second wait lets the animation finish after the prop disappears, so the camera stays
        // locked for 7.233 s in total.
        yield return new WaitForSeconds(2.733f);
        _AnimationController.SetInteger("_int_EatFood", 0);
        _camMovement.is_in_External_Animation = false;
        CustomEventSystem.TriggerCustomEvent("eat");
    }

    /// <summary>
    /// Maps an item id to its prop object by exact string match. An id with no branch shows
    /// nothing, and "_blueberry" maps to the berry prop. A false status ignores the id and hides
    /// all eat props.
    /// </summary>
    [PunRPC]
    public void toggleEat_PropsRPC(bool _status, string item_idn)
    {
        if (_status)
        {
            if (item_idn == "_apple")
            {
                _Eat_apple.SetActive(true);
            }
            else if (item_idn == "_cannedfood1loaded")
            {
                _Eat_cannedfood1loaded.SetActive(true);
            }
            else if (item_idn == "_cannedfood2loaded")
            {
                _Eat_cannedfood2loaded.SetActive(true);
            }
            else if (item_idn == "_cigarettes")
            {
                _Eat_cigarettes.SetActive(true);
            }
            else if (item_idn == "_fishcooked")
            {
                _Eat_fishcooked.SetActive(true);
            }
            else if (item_idn == "_fishraw")
            {
                _Eat_fishraw.SetActive(true);
            }
            else if (item_idn == "_meatcooked")
            {
                _Eat_meatcooked.SetActive(true);
            }
            else if (item_idn == "_meatraw")
            {
                _Eat_meatraw.SetActive(true);
            }
            else if (item_idn == "_mushroom1")
            {
                _Eat_mushroom1.SetActive(true);
            }
            else if (item_idn == "_mushroom2")
            {
                _Eat_mushroom2.SetActive(true);
            }
            else if (item_idn == "_pillsbottle1")
            {
                _Eat_pillsbottle1.SetActive(true);
            }
            else if (item_idn == "_pillsbottle2")
            {
                _Eat_pillsbottle2.SetActive(true);
            }
            else if (item_idn == "_tunaloaded")
            {
                _Eat_tunaloaded.SetActive(true);
            }
            else if (item_idn == "_blueberry")
            {
                _Eat_berry.SetActive(true);
            }
            else if (item_idn == "_chocolate")
            {
                _Eat_chocolate.SetActive(true);
            }
            else if (item_idn == "_pricklypear")
            {
                _Eat_pricklypear.SetActive(true);
            }
            else if (item_idn == "_marshmallow(cooked)")
            {
                _Eat_cookedMarshmallow.SetActive(true);
            }
        }
        else if (!_status)
        {
            DisableEatProps();
        }
    }

    public void play_DrinkWater_OnStand(InventoryItem _inventoryItem)
    {
        // Started by name like the eat coroutine, so the string must match the method name
        // exactly.
        StartCoroutine("play_DrinkWater_OnStandNum", _inventoryItem);
    }

    /// <summary>
    /// Drinking sequence. It drops hand modes, picks the sound by item, sets _int_DrinkWater to 1,
    /// shows the prop on others and locks the camera. After 4.017 s it hides the prop, clears the
    /// parameter, frees the camera and raises the drink event together.
    /// </summary>
    IEnumerator play_DrinkWater_OnStandNum(InventoryItem _inventoryItem)
    {
        //disable modes
        if (handFlashLightWeightFlag)
        {
            disableHandFlashLightMode();
        }

        if (fightModeLayerWeightFlag)
        {
            disableFighttMode();
        }

        if (watchLayerWeightFlag)
        {
            disableWatchMode();
        }


        if (fistModeLayerWeightFlag)
        {
            disableFistMode();
        }

        // Coffee and soup play DrinkWithoutPop, and every other drink plays the Drink sound.
        if (_inventoryItem.identifierName == "_cupofcoffee" || _inventoryItem.identifierName == "_cupofsoup")
        {
            _Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "DrinkWithoutPop");
        }
        else
        {
            _Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "Drink");
        }

        playAnimatorTrigger("_DrinkWater_OnStand");

        _AnimationController.SetInteger("_int_DrinkWater", 1);
        photonView.RPC("toggleDrink_PropsRPC", RpcTarget.Others, true,
            _inventoryItem.identifierName);
        _camMovement.is_in_External_Animation = true;

        yield return new WaitForSeconds(4.017f);


        photonView.RPC("toggleDrink_PropsRPC", RpcTarget.Others, false,
            _inventoryItem.identifierName);
        _AnimationController.SetInteger("_int_DrinkWater", 0);
        _camMovement.is_in_External_Animation = false;


        CustomEventSystem.TriggerCustomEvent("drink");
    }

    /// <summary>
    /// Same pattern as the eat version. An id with no branch shows nothing, and a false status
    /// hides all drink props.
    /// </summary>
    [PunRPC]
    public void toggleDrink_PropsRPC(bool _status, string item_idn)
    {
        if (_status)
        {
            if (item_idn == "_beerbottle1")
            {
                _Drink_beerbottle1.SetActive(true);
            }
            else if (item_idn == "_beerbottle2")
            {
                _Drink_beerbottle2.SetActive(true);
            }
            else if (item_idn == "_soda")
            {
                _Drink_soda.SetActive(true);
            }
            else if (item_idn == "_waterbottle1")
            {
                _Drink_waterbottle1.SetActive(true);
            }
            else if (item_idn == "_waterbottle2")
            {
                _Drink_waterbottle2.SetActive(true);
            }
            else if (item_idn == "_cupofcoffee")
            {
                _CupOfCoffee.SetActive(true);
            }
            else if (item_idn == "_cupofsoup")
            {
                _CupOfSoup.SetActive(true);
            }
        }
        else if (!_status)
        {
            DisableDrinkProps();
        }
    }

    #region CrouchFunction

    public virtual void playAnimatorTrigger(string val)
    {
    }

    /// <summary>
    /// Sets the trigger on the Animator of whichever client receives the call.
    /// </summary>
    [PunRPC]
    public void playAnimatorTriggerRPC(string val)
    {
        _AnimationController.SetTrigger(val);
    }


    public void play_Start_Item_Crafting()
    {
        StartCoroutine("play_Start_Item_CraftingNum");
    }

    /// <summary>
    /// Crafting is a held state: _int_Crafting stays 1 until play_End_Item_Crafting sets it back to
    /// 0.
    /// </summary>
    IEnumerator play_Start_Item_CraftingNum()
    {
        _AnimationController.SetInteger("_int_Crafting", 1);
        yield return new WaitForEndOfFrame();
    }

    public void play_End_Item_Crafting()
    {
        StartCoroutine("play_End_Item_CraftingNum");
    }

    IEnumerator play_End_Item_CraftingNum()
    {
        _AnimationController.SetInteger("_int_Crafting", 0);

        yield return new WaitForEndOfFrame();
    }

    #endregion

    /// <summary>
    /// Common end of an interaction. It releases the camera through MouseLook, clears IsInteracting
    /// so Update resumes locomotion, and notifies animationEnded listeners.
    /// </summary>
    public void animationEndPhase(InteractableItem interactingItem)
    {
        _camMovement.setCameraExternalAnimationEnd();
        IsInteracting = false;
        animationEnded.Invoke();
    }


    [PunRPC]
    public void skinPreyPropsRPC(bool _status)
    {
        _SkinPrey_ItemObj.SetActive(_status);
    }

    /// <summary>
    /// Invoked for all clients by MeleeAxeToggleStatusNum after its delay, so the axe appears or
    /// disappears in step with the draw or stow animation.
    /// </summary>
    [PunRPC]
    public void meleeModeProps(bool _status)
    {
        meleeAxe.SetActive(_status);
    }

    /// <summary>
    /// An immediate interaction skips animationStarted and instead plays the PickUpItem sound on
    /// all clients. Both paths then hand over to the item through Interactable_Object.
    /// </summary>
    public void Interact_With_Object(InteractableItem interactingItem, bool isImmediatelyInteraction = false)
    {
        StartCoroutine(Interact_With_ObjectNum(interactingItem, isImmediatelyInteraction));
    }

    public IEnumerator Interact_With_ObjectNum(InteractableItem interactingItem, bool isImmediatelyInteraction)
    {
        if (!isImmediatelyInteraction)
        {
            animationStarted.Invoke();
        }
        else
        {
            _Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PickUpItem");
        }

        Interactable_Object.interactObject();
        yield break;
    }


    /// <summary>
    /// Any pending toggle is stopped first, so a quick on then off cannot let the earlier delayed
    /// coroutine flip the axe after the latest call. Stopping by name works here because the
    /// coroutine is also started by name.
    /// </summary>
    [PunRPC]
    public void MeleeAxeToggleStatus(bool _status)
    {
        StopCoroutine("MeleeAxeToggleStatusNum");
        StartCoroutine("MeleeAxeToggleStatusNum", _status);
    }

    /// <summary>
    /// Showing the axe waits 0.5 s and hiding it waits 0.225 s before the visibility RPC goes to
    /// all clients.
    /// </summary>
    public IEnumerator MeleeAxeToggleStatusNum(bool _status)
    {
        float lerpTime = 0f;
        if (_status)
        {
            lerpTime = 0.5f;
        }
        else
        {
            lerpTime = 0.225f;
        }

        yield return new WaitForSeconds(lerpTime);
        photonView.RPC("meleeModeProps", RpcTarget.All, _status);
    }


 
    private bool canPickItemLocal;

    /// <summary>
    /// Set on every client through the MeleeAttackStatusUpdate RPC sent by the punch and kick
    /// coroutines. While true, Update ignores crouch input.
    /// </summary>
    public bool isMeleeAttacking = false;

    public float lastAttackTime;

    /// <summary>
    /// Crouching only changes in idle, walking, crouching or sprinting status, and only when no
    /// camera animation, interaction, watch, flashlight, placement or chair sitting is active.
    /// </summary>
    public void CrouchPlayer(bool _Status)
    {
        if (_Controller.status == Status.idle || _Controller.status == Status.walking ||
            _Controller.status == Status.crouching || _Controller.status == Status.sprinting)
        {
            if (!_camMovement.is_can_play_Animation && !IsInteracting && !watchLayerWeightFlag &&
                !handFlashLightWeightFlag && !placementLayerWeightFlag && !MainSystemController.MainController.utilityController.isPlayerSitting)
            {
                if (_Status)
                {
                    // The Animator is set before the controller crouches. For standing up, the
                    // Animator is reset only when Uncrouch returns true, so a refused uncrouch
                    // leaves both still crouched.
                    _AnimationController.SetInteger("_int_crouch", 1);
                    _Controller.Crouch(true);
                }
                else if (_Controller.Uncrouch())
                {
                    _AnimationController.SetInteger("_int_crouch", 0);
                }
            }
        }
    }

    /// <summary>
    /// Fight, watch and fist modes are dropped before the build manager takes over. The flashlight
    /// mode is not touched here.
    /// </summary>
    public void enablePlacementMode(int PlacementItemId)
    {
        if (fightModeLayerWeightFlag)
        {
            disableFighttMode();
        }

        if (watchLayerWeightFlag)
        {
            disableWatchMode();
        }


        if (fistModeLayerWeightFlag)
        {
            disableFistMode();
        }


        MainSystemController.MainController._BuildManager.ActivateBuildingmode(PlacementItemId);
    }


    /// <summary>
    /// Shows the compass and map and blends both hand IK weights over ikHandSmoothSequenceTime.
    /// Each call first kills the earlier IK tweens. Remote copies point the hands at the offset
    /// objects. The owning copy first copies the legacy hand positions into the compass targets, so
    /// the hands start where they already are and then move.
    /// </summary>
    [PunRPC]
    public void toggleCompassPropsRPC(bool _status)
    {
        KillIKTweens();
        _CompassObject.SetActive(_status);
        _MapObject.SetActive(_status);

        if (!photonView.IsMine)
        {
            if (_status)
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));


                _IKController.rightHandObj = IK_Compass_OffsetRightLegacy.transform;
                _IKController.leftHandObj = IK_Compass_OffsetLeftLegacy.transform;
            }
            else
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));


                _IKController.rightHandObj = legacy_IK_RightObj.transform;
                _IKController.leftHandObj = legacy_IK_LeftObj.transform;
            }

            return;
        }


        if (_status)
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                x => _IKController.ikRightHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                x => _IKController.ikLeftHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                x => _IKController.ikLeftHandRotationAmount = x, 0.5f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));


            compassIK_RightObj.transform.localPosition = legacy_IK_RightObj.transform.localPosition;
            compassIK_LeftObj.transform.localPosition = legacy_IK_LeftObj.transform.localPosition;
            _IKController.rightHandObj = compassIK_RightObj.transform;
            _IKController.leftHandObj = compassIK_LeftObj.transform;
        }
        else
        {
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
        }
    }


    /// <summary>
    /// Moves the left hand onto the watch target with position weight 1 and fades the right hand's
    /// weights to 0. The left rotation weight goes to 0 on remote copies and to 1 on the owning
    /// copy. Switching off fades all four weights to 0 and leaves the targets as they are.
    /// </summary>
    [PunRPC]
    public void toggleWatchModeRPC(bool _status)
    {
        KillIKTweens();
        if (!photonView.IsMine)
        {
            if (_status)
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));


                _IKController.leftHandObj = watchIK_LeftObj.transform;
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            }
            else
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            }
        }
        else if (photonView.IsMine)
        {
            if (_status)
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                _IKController.leftHandObj = watchIK_LeftObj.transform;
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 1f, ikHandSmoothSequenceTime));
            }
            else
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            }
        }
    }

    /// <summary>
    /// Turns off the flashlight, fight and fist modes first so only one hand mode is active. The IK
    /// change is sent to the other clients only.
    /// </summary>
    public void enableWatchMode()
    {
        if (handFlashLightWeightFlag)
        {
            disableHandFlashLightMode();
        }

        if (fightModeLayerWeightFlag)
        {
            disableFighttMode();
        }

        if (fistModeLayerWeightFlag)
        {
            disableFistMode();
        }

        photonView.RPC("toggleWatchModeRPC", RpcTarget.Others, true);
        watchLayerWeightFlag = true;
    }

    public void disableWatchMode()
    {
        photonView.RPC("toggleWatchModeRPC", RpcTarget.Others, false);
        watchLayerWeightFlag = false;
    }

    int weaponType = 1;

    /// <summary>
    /// Sets the fight flag before switching off the others. None of the disable calls clear this
    /// flag, so the order does not undo it. The axe becomes visible on all clients after the 0.5 s
    /// delay in MeleeAxeToggleStatusNum.
    /// </summary>
    public void enableFightMode()
    {
        _AnimationController.SetTrigger("_MeleeModeStart");
        photonView.RPC("MeleeAxeToggleStatus", RpcTarget.All, true);
        MainSystemController.MainController._animationController.GetComponent<PhotonView>()
            .RPC("playCustomSoundRPC", RpcTarget.All, "AxeSwing");
        fightModeLayerWeightFlag = true;
        if (handFlashLightWeightFlag)
        {
            disableHandFlashLightMode();
        }

        if (fistModeLayerWeightFlag)
        {
            disableFistMode();
        }

        if (watchLayerWeightFlag)
        {
            disableWatchMode();
        }
    }

    /// <summary>
    /// Mirrors enableFightMode for bare fists, without an axe prop or sound. Layer 8 then blends in
    /// through Update.
    /// </summary>
    public void enableFistMode()
    {
        _AnimationController.SetTrigger("_FistModeStart");
        fistModeLayerWeightFlag = true;
        if (handFlashLightWeightFlag)
        {
            disableHandFlashLightMode();
        }

        if (fightModeLayerWeightFlag)
        {
            disableFighttMode();
        }

        if (watchLayerWeightFlag)
        {
            disableWatchMode();
        }
    }

    /// <summary>
    /// Fires _MeleeModeEnd and hides the axe on all clients after 0.225 s.
    /// </summary>
    public void disableFighttMode()
    {
        _AnimationController.SetTrigger("_MeleeModeEnd");
        photonView.RPC("MeleeAxeToggleStatus", RpcTarget.All, false);
        fightModeLayerWeightFlag = false;
    }

    public void disableFistMode()
    {
        _AnimationController.SetTrigger("_FistModeEnd");
        fistModeLayerWeightFlag = false;
    }

    public bool canDamageMeleeAttacking = true;

    public bool canPlayerInteractSitChair = true;

    public bool canPlayerInteractGetUpChair;
    //<------------Equipement<----------------<-----

    public void disablePlacementMode()
    {
        MainSystemController.MainController._BuildManager.DeactivateBuildingmode();
    }

    /// <summary>
    /// Only "_stone_big" and "_hatchedaxe" are handled, and any other string does nothing. Both
    /// drop the flashlight and watch modes first. Only the stone shows a prop on the other clients.
    /// </summary>
    public void enableThrowObjectMode(string Obj)
    {
        if (Obj == "_stone_big")
        {
            if (handFlashLightWeightFlag)
            {
                disableHandFlashLightMode();
            }

            if (watchLayerWeightFlag)
            {
                disableWatchMode();
            }


            // The stone is shown on others, and the throw coroutine hides it again at the swing
            // through disableThrowObjectMode.
            photonView.RPC("toggleBigStoneRPC", RpcTarget.Others, true);
            playThrowObject_InteractionFunc(Obj);
        }

        else if (Obj == "_hatchedaxe")
        {
            if (handFlashLightWeightFlag)
            {
                disableHandFlashLightMode();
            }

            if (watchLayerWeightFlag)
            {
                disableWatchMode();
            }

            playThrowObject_InteractionFunc(Obj);
        }
    }

    /// <summary>
    /// Only the big stone has a remote prop to hide. Other object names do nothing.
    /// </summary>
    public void disableThrowObjectMode(string Obj)
    {
        if (Obj == "_stone_big")
        {
            photonView.RPC("toggleBigStoneRPC", RpcTarget.Others, false);
        }
    }

    //Clearing the stuck tweens that not killed for reason -Special Clear Method-//

    public void clearKillTweensNullFromList()
    {
        // Walks backwards so that RemoveAt does not shift entries that are still to be visited.
        // With [a, null, null], a forward loop would skip the second null after removing the
        // first.
        for (int i = IK_Tween.Count - 1; i > -1; i--)
        {
            if (IK_Tween[i] == null)
            {
                IK_Tween.RemoveAt(i);
            }
        }
    }

    //Killing all IK Hand tweens that still working after timeLine
    public void KillIKTweens()
    {
        // Kills each non-null tween so its setter stops writing the IK weight, then empties the
        // list. The toggle RPCs call this before adding their new tweens.
        for (int i = 0; i < IK_Tween.Count; i++)
        {
            if (IK_Tween[i] != null)
                IK_Tween[i].Kill();
        }

        IK_Tween.Clear();
        clearKillTweensNullFromList();
    }

    /// <summary>
    /// Holds the flashlight body and its light as separate objects, so the light can be off while
    /// the flashlight stays in hand. Each receiving client also sends the toggle sound to all. When
    /// on, the right hand moves to the flashlight target with full position and rotation weight and
    /// the left hand fades out. When off, all weights fade to 0.
    /// </summary>
    [PunRPC]
    public void toggleHandFlashLightRPC(bool _status, bool _lightStatus)
    {
        KillIKTweens();
        _HandFlashLightObject.SetActive(_status);
        _HandFlashLightLightObject.SetActive(_lightStatus);
        _Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "HandFlashLightToggleSound");

        if (!photonView.IsMine)
        {
            if (_status)
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 1f, ikHandSmoothSequenceTime));
                _IKController.rightHandObj = flashlightIK_RightObj.transform;

                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            }
            else
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
            }
        }
        else if (photonView.IsMine)
        {
            if (_status)
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 1f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 1f, ikHandSmoothSequenceTime));
                _IKController.rightHandObj = flashlightIK_RightObj.transform;

                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
            }
            else
            {
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandPositionAmount,
                    x => _IKController.ikRightHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandPositionAmount,
                    x => _IKController.ikLeftHandPositionAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikRightHandRotationAmount,
                    x => _IKController.ikRightHandRotationAmount = x, 0f, ikHandSmoothSequenceTime));
                IK_Tween.Add(DOTween.To(() => _IKController.ikLeftHandRotationAmount,
                    x => _IKController.ikLeftHandRotationAmount = x, 0, ikHandSmoothSequenceTime));
            }
        }
    }

    /// <summary>
    /// Visibility of the big stone held before a throw, toggled on the other clients by the throw
    /// mode methods.
    /// </summary>
    [PunRPC]
    public void toggleBigStoneRPC(bool _status)
    {
        _ThrownObject.SetActive(_status);
    }

    public void playThrowObject_InteractionFunc(string Obj)
    {
        StartCoroutine("playThrowObject_InteractionFuncNum", Obj);
    }

    /// <summary>
    /// Fires _Throw_Long and locks the camera. At 0.625 s it plays the swing sound through a direct
    /// call on this client and hides the stone on the others. It then frees the camera and clears
    /// IsInteracting.
    /// </summary>
    IEnumerator playThrowObject_InteractionFuncNum(string Obj)
    {
        _AnimationController.SetTrigger("_Throw_Long");
        _camMovement.is_in_External_Animation = true;

        yield return new WaitForSeconds(0.625f);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ChopSwing", 1f);
        disableThrowObjectMode(Obj);

        Vector3 direction = transform.forward;

        direction = transform.InverseTransformDirection(direction);

        direction.y = 0;
        direction.Normalize();

        _camMovement.is_in_External_Animation = false;

        IsInteracting = false;
    }

    /// <summary>
    /// Sets both flags, shows the flashlight with its light on for the other clients, and shows the
    /// flashlight UI when both UI objects are assigned.
    /// </summary>
    public void enableHandFlashLightMode()
    {
        handFlashLightWeightFlag = true;
        isHandFlashLightOpen = true;
        photonView.RPC("toggleHandFlashLightRPC", RpcTarget.Others, true, true);

        if (handFlashlightCanvas != null && handFlashlightZoomUI != null)
        {
            handFlashlightCanvas.SetActive(true);
            handFlashlightZoomUI.SetActive(true);
        }
    }

    /// <summary>
    /// Clears both flags, hides the flashlight on the other clients, and hides the flashlight UI
    /// when both UI objects are assigned.
    /// </summary>
    public void disableHandFlashLightMode()
    {
        handFlashLightWeightFlag = false;
        isHandFlashLightOpen = false;

        photonView.RPC("toggleHandFlashLightRPC", RpcTarget.Others, false, false);

        if (handFlashlightCanvas != null && handFlashlightZoomUI != null)
        {
            handFlashlightCanvas.SetActive(false);
            handFlashlightZoomUI.SetActive(false);
        }
    }

    /// <summary>
    /// Only acts while the flashlight mode is on. It re-sends the shown state with the new light
    /// value, which also re-runs the IK tweens on the receiving clients.
    /// </summary>
    public void toggleHandFlashLightMode(bool lightStatus)
    {
        if (handFlashLightWeightFlag)
        {
            photonView.RPC("toggleHandFlashLightRPC", RpcTarget.Others, true, lightStatus);
        }
    }

    #endregion

    public void AttackAxe_1()
    {
        StartCoroutine("AttackAxe_1Num");
    }

    /// <summary>
    /// At 0.1 s it enables damage and marks the attack active through utilityController. At 0.7 s
    /// it plays the Punching sound. At 2.357 s (0.1 + 0.6 + 1.657) it marks the attack as finished.
    /// </summary>
    IEnumerator AttackAxe_1Num()
    {
        _AnimationController.SetTrigger("_AxeAttack_1");
        yield return new WaitForSeconds(0.1f);
        MainSystemController.MainController.utilityController.canDamageMeleeAttacking = true;

        MainSystemController.MainController.utilityController.MeleeAttackStatusUpdate(true);
        _AnimationController.SetInteger("_MeleeMode_Attack", 1);

        float soundWaitTime = 0.6f;
        yield return new WaitForSeconds(soundWaitTime);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching", 1f);
        yield return new WaitForSeconds(2.257f - soundWaitTime);


        MainSystemController.MainController.utilityController.MeleeAttackStatusUpdate(false);
    }

    public void AttackAxe_2()
    {
        StartCoroutine("AttackAxe_2Num");
    }

    /// <summary>
    /// Same timeline as AttackAxe_1Num with a 2.3 s span, so the attack ends at 0.1 + 0.6 + 1.7 =
    /// 2.4 s.
    /// </summary>
    IEnumerator AttackAxe_2Num()
    {
        _AnimationController.SetTrigger("_AxeAttack_2");
        yield return new WaitForSeconds(0.1f);
        MainSystemController.MainController.utilityController.canDamageMeleeAttacking = true;

        MainSystemController.MainController.utilityController.MeleeAttackStatusUpdate(true);
        _AnimationController.SetInteger("_MeleeMode_Attack", 1);

        float soundWaitTime = 0.6f;
        yield return new WaitForSeconds(soundWaitTime);
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching", 1f);
        yield return new WaitForSeconds(2.3f - soundWaitTime);
        MainSystemController.MainController.utilityController.MeleeAttackStatusUpdate(false);
    }

    /// <summary>
    /// Remote copies return at once. Their animator state comes from the RPCs in this class, and
    /// none of the per-frame logic below runs for them.
    /// </summary>
    private void Update()
    {
        if (!photonView.IsMine)
        {
            return;
        }

        menuEscInputVal = true;

        // Polled every frame. The flag is reset to 0 before InitializeSave, so one request starts
        // or loads the game only once.
        if (PlayerPrefs.GetInt("isGameLocalStartFlag") == 1)
        {
            Debug.Log("Game Locally Loaded by Server Command");
            isGameLocalLoaded = true;
            MainSystemController.MainController._MouseLook.mouseLookEnabled = true;
            PlayerPrefs.SetInt("isGameLocalStartFlag", 0);
            InitializeSave();
        }
        
        
        // Applies the saved volume every frame. PlayerPrefs.GetFloat returns 0 for a missing key,
        // which silences all audio.
        AudioListener.volume = PlayerPrefs.GetFloat("_SoundsValue");


        if (placementLayerWeightFlag)
        {
            // Layer indices are fixed here: 4 for placement, 7 for the club, 8 for fists.
            // Reordering the Animator's layers breaks these blends. The smooth time scales with
            // deltaTime: at 60 fps, 5f * Time.deltaTime is about 0.083 s.
            float w1 = _AnimationController.GetLayerWeight(4);
            w1 = Mathf.SmoothDamp(w1, 0.5f, ref placementLayerWeightVelocity, 5f * Time.deltaTime);
            _AnimationController.SetLayerWeight(4, w1);
        }
        else if (!placementLayerWeightFlag)
        {
            float w1 = _AnimationController.GetLayerWeight(4);
            w1 = Mathf.SmoothDamp(w1, 0f, ref placementLayerWeightVelocity, 3f * Time.deltaTime);
            _AnimationController.SetLayerWeight(4, w1);
        }

        // The club layer follows utilityController's flag rather than a field of this class. It
        // blends in at smooth time 3f * Time.deltaTime and out at 4f * Time.deltaTime.
        if (MainSystemController.MainController.utilityController._isClubActive)
        {
            float w3 = _AnimationController.GetLayerWeight(7);
            w3 = Mathf.SmoothDamp(w3, 1f, ref clubLayerWeightVelocity, 3f * Time.deltaTime);
            _AnimationController.SetLayerWeight(7, w3);
        }
        else if (!MainSystemController.MainController.utilityController._isClubActive)
        {
            float w3 = _AnimationController.GetLayerWeight(7);
            w3 = Mathf.SmoothDamp(w3, 0f, ref clubLayerWeightVelocity, 4f * Time.deltaTime);
            _AnimationController.SetLayerWeight(7, w3);
        }

        if (fistModeLayerWeightFlag)
        {
            float w1 = _AnimationController.GetLayerWeight(8);
            w1 = Mathf.SmoothDamp(w1, 1f, ref fistLayerWeightVelocity, 3f * Time.deltaTime);
            _AnimationController.SetLayerWeight(8, w1);
        }
        else if (!fistModeLayerWeightFlag)
        {
            float w1 = _AnimationController.GetLayerWeight(8);
            w1 = Mathf.SmoothDamp(w1, 0f, ref fistLayerWeightVelocity, 4f * Time.deltaTime);
            _AnimationController.SetLayerWeight(8, w1);
        }

        // Set only when every nested condition passes. If it stays false, the block after the nest
        // hides the aim dot unless the flashlight mode is on.
        bool isAimDotUpdated = false;

        if (_camMovement != null)
        {
            if (!isPlayerUnconscious)
            {
                if (!_camMovement.is_in_External_Animation)
                {
                    if (_Controller.status == Status.idle || _Controller.status == Status.walking ||
                        _Controller.status == Status.sprinting)
                    {
                        if (!IsInteracting)
                        {
                            if (!handFlashLightWeightFlag)
                            {
                                if (!isBackPackOpen)
                                {
                                    if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
                                    {
                                        if (!MainSystemController.MainController.utilityController._isMarkerModeActive)
                                        {
                                            isAimDotUpdated = true;

                                            if (aimDot_UI != null)
                                            {
                                                if (!aimDot_UI.activeInHierarchy)
                                                {
                                                    aimDot_UI.SetActive(true);
                                                }

                                                // Weapons_UI[1] is the axe icon and Weapons_UI[0] is
                                                // the fist icon. When neither flag is set both are
                                                // hidden. When both flags are set, none of these
                                                // branches runs and the icons stay as they were.
                                                if (fightModeLayerWeightFlag && !fistModeLayerWeightFlag)
                                                {
                                                    Weapons_UI[0].SetActive(false);

                                                    if (!Weapons_UI[1].activeInHierarchy)
                                                    {
                                                        Weapons_UI[1].SetActive(true);
                                                    }
                                                }
                                                else if (!fightModeLayerWeightFlag && fistModeLayerWeightFlag)
                                                {
                                                    Weapons_UI[1].SetActive(false);
                                                    if (!Weapons_UI[0].activeInHierarchy)
                                                    {
                                                        Weapons_UI[0].SetActive(true);
                                                    }
                                                }
                                                else if (!fightModeLayerWeightFlag && !fistModeLayerWeightFlag)
                                                {
                                                    if (Weapons_UI[0].activeInHierarchy)
                                                    {
                                                        Weapons_UI[0].SetActive(false);
                                                    }

                                                    if (Weapons_UI[1].activeInHierarchy)
                                                    {
                                                        Weapons_UI[1].SetActive(false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (!isAimDotUpdated && aimDot_UI != null)
        {
            if (!handFlashLightWeightFlag)
            {
                if (aimDot_UI.activeInHierarchy)
                {
                    aimDot_UI.SetActive(false);
                }
            }
        }


        // Each frame with the crouch input set toggles crouching. Entering crouch also drops the
        // flashlight, watch, fight and fist modes. That happens whenever this branch is taken,
        // even if CrouchPlayer declined to crouch.
        if (_playerInput.crouch)
        {
            if (!isBackPackOpen)
            {
                if (!placementLayerWeightFlag)
                {
                    if (!isMeleeAttacking)
                    {
                        if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
                        {
                            if (!isPlayerUnconscious)
                            {
                                if (!_Controller.isCrouching())
                                {
                                    CrouchPlayer(true);
                                    if (handFlashLightWeightFlag)
                                    {
                                        disableHandFlashLightMode();
                                    }

                                    if (watchLayerWeightFlag)
                                    {
                                        disableWatchMode();
                                    }

                                    if (fightModeLayerWeightFlag)
                                    {
                                        disableFighttMode();
                                    }

                                    if (fistModeLayerWeightFlag)
                                    {
                                        disableFistMode();
                                    }
                                }
                                else if (_Controller.isCrouching())
                                {
                                    CrouchPlayer(false);
                                }
                            }
                        }
                    }
                }
            }
        }


        // Normal locomotion. Root motion is turned off in the ground states so the movement code,
        // not the animation, places the player.
        if (!IsInteracting && !isPlayerUnconscious)
        {
            if (!_camMovement.is_in_External_Animation)
            {
                if (_Controller.status == Status.idle || _Controller.status == Status.walking ||
                    _Controller.status == Status.sprinting || _Controller.status == Status.crouching)
                {
                    _AnimationController.applyRootMotion = false;
                }
            }

            // Any moving state forces InputMagnitude to 1 and re-arms stopPhaseBool for the next
            // stop.
            if (_Controller.status == Status.walking || _Controller.status == Status.sprinting ||
                _Controller.status == Status.crouching)
            {
                _AnimationController.SetFloat("InputMagnitude", 1f);
                if (!stopPhaseBool)
                {
                    stopPhaseBool = true;
                }
            }
            else
            {
                if (_RightFootBone != null && _LeftFootBone != null)
                {
                    if (stopPhaseBool)
                    {
                        // Compares the world heights of the feet once per stop. An equal height
                        // counts as the right leg being up.
                        if (_RightFootBone.transform.position.y >= _LeftFootBone.transform.position.y)
                        {
                            _AnimationController.SetBool("IsRightLegUp", true);
                            stopPhaseBool = false;
                        }
                        else
                        {
                            _AnimationController.SetBool("IsRightLegUp", false);
                            stopPhaseBool = false;
                        }
                    }
                }

                _AnimationController.SetFloat("InputMagnitude", 0f);

                // Eases the direction factor to 0 over 0.4375 s at the default transition time.
                // The value written to InputDirection below follows the tween.
                DOTween.To(() => PlayerRotationWalkDirectionFactor, x => PlayerRotationWalkDirectionFactor = x, 0f,
                    PlayerRotationWalkDirectionTransitionTime * 1.25f);
            }

            _AnimationController.SetFloat("InputDirection", PlayerRotationWalkDirectionFactor);

            if (_Controller.status == Status.sprinting && !IsInteracting)
            {
                _AnimationController.SetInteger("_int_Sprinting", 1);
            }
            else
            {
                _AnimationController.SetInteger("_int_Sprinting", 0);
            }
        }

        else if (IsInteracting)
        {
            // During an interaction all crouch directions, the stop leg, magnitude and sprint are
            // zeroed, so the base locomotion does not blend into the interaction pose.
            _AnimationController.SetInteger("_CrouchInput_W", 0);
            _AnimationController.SetInteger("_CrouchInput_A", 0);
            _AnimationController.SetInteger("_CrouchInput_S", 0);
            _AnimationController.SetInteger("_CrouchInput_D", 0);
            _AnimationController.SetBool("_CrouchGetInput", false);
            _AnimationController.SetBool("IsRightLegUp", false);
            _AnimationController.SetFloat("InputMagnitude", 0f);
            DOTween.To(() => PlayerRotationWalkDirectionFactor, x => PlayerRotationWalkDirectionFactor = x, 0f,
                PlayerRotationWalkDirectionTransitionTime * 1.25f);
            _AnimationController.SetFloat("InputDirection", PlayerRotationWalkDirectionFactor);
            _AnimationController.SetInteger("_Sprint", 0);
        }

        // Crouching targets 0.75 of the standing height and a center y of 0.6, which is not
        // scaled. With a 1.8 standing height the target is 1.35. A lerp factor of 5 * deltaTime
        // moves about 8% of the remaining gap per frame at 60 fps.
        float _newHeight = startHeight;
        float _newCenter = startCenter;

        if (_Controller.status == Status.crouching)
        {
            _newHeight = 0.75f * startHeight;
            _newCenter = 0.6f;
        }

        ch.height = Mathf.Lerp(ch.height, _newHeight, 5f * Time.deltaTime);
        ch.center = Vector3.Lerp(ch.center, new Vector3(ch.center.x, _newCenter, ch.center.z), 5f * Time.deltaTime);
    }

    /// <summary>
    /// Sets PlayerStartPosition, which Start first set to the player's starting position.
    /// </summary>
    [PunRPC]
    public void UpdateSpawnPoint(Vector3 newPos)
    {
        PlayerStartPosition = newPos;
    }


    /// <summary>
    /// Set on every client, so remote copies also know when this player is attacking.
    /// </summary>
    [PunRPC]
    public void MeleeAttackStatusUpdate(bool _status)
    {
        isMeleeAttacking = _status;
    }

    public void playPunchLeft()
    {
        StartCoroutine("playPunchLeftNum");
    }


    /// <summary>
    /// The attack flag goes to all clients first. At 0.1 s damage is enabled and the Punching sound
    /// plays on this client. The flag is cleared at 0.8 s (0.1 + 0.4 + 0.3).
    /// </summary>
    IEnumerator playPunchLeftNum()
    {
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, true);
        _AnimationController.SetTrigger("_Puncing_Left");
        yield return new WaitForSeconds(0.1f);
        canDamageMeleeAttacking = true;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching", 1f);


        yield return new WaitForSeconds(0.4f);


        yield return new WaitForSeconds(0.3f);
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, false);
    }

    public void playPunchRight()
    {
        StartCoroutine("playPunchRightNum");
    }


    /// <summary>
    /// Same timeline as the left punch with the _Punching_Right trigger: damage at 0.1 s, flag
    /// cleared at 0.8 s.
    /// </summary>
    IEnumerator playPunchRightNum()
    {
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, true);

        _AnimationController.SetTrigger("_Punching_Right");
        yield return new WaitForSeconds(0.1f);
        canDamageMeleeAttacking = true;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching", 1f);


        yield return new WaitForSeconds(0.4f);


        yield return new WaitForSeconds(0.3f);
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, false);
    }

    public void playKick()
    {
        StartCoroutine("playKickNum");
    }

    /// <summary>
    /// Also locks the camera. Damage is enabled at 0.25 s, and the flag and the camera lock are
    /// cleared at 0.8 s (0.25 + 0.25 + 0.30).
    /// </summary>
    IEnumerator playKickNum()
    {
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, true);
        _AnimationController.SetTrigger("_Kicking");

        _camMovement.is_in_External_Animation = true;

        yield return new WaitForSeconds(0.250f);
        canDamageMeleeAttacking = true;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Punching", 1f);


        yield return new WaitForSeconds(0.250f);


        yield return new WaitForSeconds(0.30f);
        photonView.RPC("MeleeAttackStatusUpdate", RpcTarget.All, false);
        _camMovement.is_in_External_Animation = false;
    }


    public void playStartCampChair_InteractionFunc(InteractableItem interactableItem)
    {
        // Remembers the chair before the coroutine starts.
        lastSittingChair = interactableItem.gameObject;
        StartCoroutine("playStartCampChair_InteractionFuncNum", interactableItem);
    }

    /// <summary>
    /// Holds the current chair move tween. Each chair coroutine kills it before starting a new
    /// move, so sitting down and getting up never tween the position against each other.
    /// </summary>
    private Tween chairSitTween;

    /// <summary>
    /// Takes the player onto a chair. It disables the controller and movement so the transform
    /// tweens are not fought, moves and turns the player onto the seat point, then starts the sit
    /// pose and unlocks free look. Getting up is allowed 0.4 s after the move ends.
    /// </summary>
    IEnumerator playStartCampChair_InteractionFuncNum(InteractableItem interactableItem)
    {
        Vector3 sittingTargetPosition = Vector3.zero;

        // Both stay disabled until the end coroutine re-enables them.
        ch.enabled = false;
        _playerMovement.enabled = false;

        //when any chair selected move the player to the chair collider point, and left that point after sitting possibility.

        sittingTargetPosition = interactableItem.GetComponent<Chair>().customerInteractionPoint.gameObject
            .GetComponent<SphereCollider>()
            .ClosestPoint(transform.position);
        // Takes the point on the chair's sphere collider nearest the player, then replaces its
        // height with the interaction point's own y. For a unit-scale sphere of radius 1 centered
        // at (0, 0.5, 0) and a player at (3, 0, 0), this gives about (0.97, 0.5, 0).
        sittingTargetPosition = new Vector3(sittingTargetPosition.x,
            interactableItem.GetComponent<Chair>().customerInteractionPoint.gameObject.transform.position.y,
            sittingTargetPosition.z);


        _camMovement.setStartCameraExternalCorrection(60);

        chairSitTween.Kill();
        chairSitTween = transform.DOMove(sittingTargetPosition, InteractionReArrangeTimeFactor)
            .SetEase(Ease.InOutQuart);
        // Only the yaw is copied from the chair, so the player stays upright while turning to face
        // the way the chair faces.
        transform.DORotate(new Vector3(0, interactableItem.transform.eulerAngles.y, 0),
                InteractionReArrangeTimeFactor, RotateMode.Fast)
            .SetEase(Ease.InOutQuart);
        yield return new WaitForEndOfFrame();

        // Waits the same time as the move tween, so the sit animation starts only after the player
        // reaches the seat.
        yield return new WaitForSeconds(InteractionReArrangeTimeFactor);
        _camMovement.setEndCameraExternalCorrection();

        _AnimationController.SetInteger("_int_Chair_Sit", 1);
        _camMovement.is_in_External_Animation = true;
        _camMovement._LookAt_Center();

        yield return new WaitForSeconds(0.25f);
        _camMovement.setCameraUpdateFreeLookStart();
        yield return new WaitForSeconds(0.15f);
        // The earliest point at which getting up is allowed, 0.4 s after the move ends.
        canPlayerInteractGetUpChair = true;
    }


    public void playEndCampChair_InteractionFunc(InteractableItem interactableItem)
    {
        StartCoroutine("playEndCampChair_InteractionFuncNum", interactableItem);
    }

    /// <summary>
    /// Leaves the chair. It blocks re-sitting, drops the sit pose and moves the player back over
    /// 0.5 s. After 0.75 s, by which time the move has finished, it frees the chair, restores the
    /// controller and movement and ends the interaction. Sitting is allowed again 0.15 s later.
    /// </summary>
    IEnumerator playEndCampChair_InteractionFuncNum(InteractableItem interactableItem)
    {
        canPlayerInteractSitChair = false;
        _AnimationController.SetInteger("_int_Chair_Sit", 0);
        _camMovement.setCameraUpdateFreeLookEnd();

        print(interactableItem.GetComponent<Chair>().lastSittingInteractionTransform);
        chairSitTween.Kill();
        chairSitTween = transform.DOMove(interactableItem.GetComponent<Chair>().lastSittingInteractionTransform,
            0.5f).SetEase(Ease.InOutQuart);
        // Cleared right away rather than after the wait, so CrouchPlayer's sitting check no longer
        // blocks during the get-up move.
        MainSystemController.MainController.utilityController.isPlayerSitting = false;
        yield return new WaitForSeconds(0.75f);
        interactableItem.GetComponent<TargetPositions>().isFull = false;

        ch.enabled = true;
        _playerMovement.enabled = true;
        _camMovement.is_in_External_Animation = false;

        _Controller.isSittingOnCampChair = false;
        animationEndPhase(Interactable_Object);
        yield return new WaitForSeconds(0.15f);
        canPlayerInteractSitChair = true;
    }
}
