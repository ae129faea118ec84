/*
 * Drives a networked player character. It keeps a movement status, turns input into idle, walking
 * or sprinting, and hands each physics step either to a registered MovementType whose target
 * status matches or to PlayerMovement. Awake and Start cache components and point the main
 * camera's follower at this player when it is the local one. Update then runs only for the owning
 * Photon client, and orders interaction, status, movement-type checks and lean each frame. Sounds
 * are requested by name through methods marked as Photon RPCs and play on one AudioSource behind a
 * saved effects setting, with some repeats throttled by timestamps and multi-part sounds spread
 * over coroutines. Footsteps come from a looping coroutine that reads the Animator's current clip
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Photon.Pun;
using System;
using System.Linq;
using Photon.Realtime;
using System.Security.Cryptography;
using UnityEngine.Rendering;



#region PlayerController_Scripts 

/// <summary>
/// RequireComponent makes Unity add PlayerInput and PlayerMovement alongside this component, so the
/// GetComponent calls in Start always find both.
/// </summary>
[RequireComponent(typeof(PlayerInput))]
[RequireComponent(typeof(PlayerMovement))]

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Target controller height while crouched; Start derives crouchCamAdjust from it.
    /// </summary>
    public float crouchHeight = 1f;
    /// <summary>
    /// Sprint budget: Start copies it into stamina, so with the default of 6 the player begins with
    /// 6 units.
    /// </summary>
    [SerializeField]
    float sprintTime = 6f;
    /// <summary>
    /// Stamina a new sprint needs once stamina has run out and forceSprintReserve is set; with the
    /// defaults the player must reach 4 instead of the usual 2.
    /// </summary>
    [SerializeField]
    float sprintReserve = 4f;
    /// <summary>
    /// Stamina a new sprint needs in the normal case, while forceSprintReserve is false.
    /// </summary>
    [SerializeField]
    float sprintMinimum = 2f;

    public Animator _Animator;
    public CharacterController _CharacterController;
    public CameraMovement _camMovement;

    public bool isSittingOnCampChair = false;


    public GameObject headJointObj;
    public GameObject camFollowerObject;

    /// <summary>
    /// Current movement status. ChangeStatus is the path that notifies listeners, while the reset
    /// callback registered in Start writes it directly.
    /// </summary>
    public Status status;

    public LayerMask collisionLayer;
    public PlayerInfo info;

    /// <summary>
    /// Helper pair for requiredRotationVal: each owned frame, Update moves the first object onto
    /// the player's x and z at the second object's height and copies out its yaw.
    /// </summary>
    public GameObject dummyMain_RotateObject;
    public GameObject dummy_RotatePositionerObject;
    /// <summary>
    /// Yaw in degrees, from 0 to 360 as eulerAngles gives it, of dummyMain_RotateObject; it is
    /// refreshed only while both helper objects are assigned.
    /// </summary>
    public float requiredRotationVal;

    CameraMovement camera;
    PlayerMovement movement;
    PlayerInput playerInput;
    AnimateLean animateLean;
    AnimateCameraLevel animateCamLevel;
    /// <summary>
    /// Whether movement types may start. UpdateInteraction clears it for high status values and
    /// sets it again once grounded or falling, and Update passes it to each enabled
    /// MovementType.Check.
    /// </summary>
    bool canInteract = false;
    /// <summary>
    /// Set when stamina reaches zero in shouldSprint, which raises the bar for the next sprint from
    /// sprintMinimum to sprintReserve; cleared as soon as shouldSprint grants a sprint.
    /// </summary>
    bool forceSprintReserve = false;
    float crouchCamAdjust = 0f;
    /// <summary>
    /// Filled from sprintTime in Start; shouldSprint compares it with sprintMinimum, sprintReserve
    /// and zero.
    /// </summary>
    public float stamina = 0f;

    /// <summary>
    /// Raised by ChangeStatus with the new status and an optional IK data callback;
    /// AddToStatusChange creates it when it is null.
    /// </summary>
    public StatusEvent onStatusChange;
    /// <summary>
    /// Registered movement types, in registration order. It stays null until the first
    /// AddMovementType call, so one must be registered before Update or FixedUpdate iterate it.
    /// Order matters because FixedUpdate runs only the first entry whose changeTo equals the
    /// status.
    /// </summary>
    List<MovementType> movements;
    /// <summary>
    /// Last WallrunMovement passed to AddMovementType, read by getWallrunDir; null until one is
    /// registered.
    /// </summary>
    WallrunMovement wallrun;
    /// <summary>
    /// Last SurfaceSwimmingMovement passed to AddMovementType, handed out by GetSwimmingMovement.
    /// </summary>
    SurfaceSwimmingMovement swimming;


    /// <summary>
    /// One source for every footstep and action sound played here, so overlapping PlayOneShot calls
    /// mix on it rather than cutting each other off.
    /// </summary>
    AudioSource m_AudioSource;
    [SerializeField]
    AudioClip[] m_FootstepSounds;    // an array of footstep sounds that will be randomly selected from.
    [SerializeField]
    AudioClip[] m_SnowFootstepSounds;
    [SerializeField]
    AudioClip[] m_GravelFootstepSounds;
    [SerializeField]
    AudioClip[] m_DirtFootstepSounds;
    [SerializeField]
    AudioClip[] m_MudFootstepSounds;

    /// <summary>
    /// While assigned, Update snaps the player to this object's position every owned frame,
    /// overriding any movement.
    /// </summary>
    public GameObject teleportPlayerObj;


    /// <summary>
    /// Decides ownership: Update returns early on copies this client does not own, and Awake
    /// disables their CharacterController.
    /// </summary>
    PhotonView photonView;

    /// <summary>
    /// Time.time of the last ClickButton sound; the next one plays only 0.1 s or more later. The
    /// fields below do the same for their own sounds, with the gaps set in playCustomSoundRPC.
    /// </summary>
    float lastButtonClickTime;
    float lastButtonClickTime2;
    float lastButtonClickTime_MapSound;
    float lastButtonClickTime_MarkerSound;
    float lastButtonClickTime_StoneImpact;
    float lastButtonClickTime_QuestSound;
    float lastButtonClickTime_BackPackOpenSound;
    float lastButtonClickTime_BackPackCloseSound;
    float lastButtonClickTime_FlashLightToggleSound;

    bool walkSoundInitWaiter = true;


    /// <summary>
    /// Caches the Animator, CharacterController, AudioSource and PhotonView, plus the main camera's
    /// CameraMovement. It then binds the main camera's follower to camFollowerObject when this
    /// player counts as local. It needs a main camera that carries both CameraMovement and
    /// camFollower.
    /// </summary>
    public void Awake()
    {
        _camMovement = Camera.main.gameObject.GetComponent<CameraMovement>();
        _CharacterController = GetComponent<CharacterController>();
        _Animator = GetComponent<Animator>();


        photonView = GetComponent<PhotonView>();
        m_AudioSource = GetComponent<AudioSource>();

        // Online, ownership splits the work: copies owned by other clients lose their
        // CharacterController so this client does not drive them through it, and only the owner
        // takes over the camera.
        if (!PhotonNetwork.OfflineMode)
        {
            if (!photonView.IsMine)
            {
                GetComponent<CharacterController>().enabled = false;
            }

            if (photonView.IsMine)
            {
                Camera.main.gameObject.GetComponent<camFollower>().target_Head = camFollowerObject;
                Camera.main.gameObject.GetComponent<camFollower>().target_Head_Idle = camFollowerObject;
                Camera.main.gameObject.GetComponent<camFollower>().isActive = true;
            }
        }
        else
        {
            // Offline there is no other owner, so every instance binds the camera follower.
            Camera.main.gameObject.GetComponent<camFollower>().target_Head = camFollowerObject;
            Camera.main.gameObject.GetComponent<camFollower>().target_Head_Idle = camFollowerObject;
            Camera.main.gameObject.GetComponent<camFollower>().isActive = true;
        }
    }


    /// <summary>
    /// Runs for the life of the component. Each pass reads the Animator through CheckMovementState,
    /// plays one footstep and then waits: walking gives a step at volume 0.25 every 0.6 s,
    /// sprinting 0.4 every 0.6 s, and crouch-walking 0.15 every 0.5 s. When no case matches, the
    /// wait is zero, so the loop polls again on a later frame.
    /// </summary>
    public IEnumerator PlayPlayerFootStepSoundNum()
    {
        while (true)
        {
            Vector3 locCharV = _CharacterController.velocity;

            float _timerFor_playCustomSoundRPC = 0f;
            if (CheckMovementState("Walk"))
            {
                _timerFor_playCustomSoundRPC = 0.6f;
                // The footstep goes through a plain method call, not photonView.RPC, so nothing is
                // sent over the network; each copy plays its own steps from its own Animator.
                playWalkSoundRPC(0.25f);
            }
            else
            if (CheckMovementState("Sprint"))
            {
                _timerFor_playCustomSoundRPC = 0.6f;
                playWalkSoundRPC(0.4f);
            }
            else
            if (CheckMovementState("Crouch") && _Animator.GetBool("_CrouchGetInput"))
            {
                _timerFor_playCustomSoundRPC = 0.5f;
                playWalkSoundRPC(0.15f);
            }


            yield return new WaitForSeconds(_timerFor_playCustomSoundRPC);
        }
    }


    /// <summary>
    /// Compares the name of the first clip playing on Animator layer 0 with fixed names for "Walk",
    /// "Sprint" or "Crouch". Names must match exactly, and any other state string gives false. For
    /// example, with SprintFwdLoop playing, "Sprint" returns true and "Walk" returns false.
    /// </summary>
    public bool CheckMovementState(string state)
    {
        // With no clip info on layer 0, the [0] indexing below would fail, so this returns false
        // first.
        while (this._Animator.GetCurrentAnimatorClipInfo(0).Length == 0)
            return false;

        if (state == "Walk")
        {
            // A null clip skips the name test and falls through to the final return false.
            if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip != null)
                if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "WalkFwdStart" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "WalkFwdLoop" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "StrafeRightStart" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "StrafeRightLoop" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "StrafeLeftLoop" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "StrafeRightLoop" || _Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "StrafeLeftStart")
                    return true;
                else
                    return false;
        }
        else if (state == "Sprint")
        {
            if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip != null)
                if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "SprintFwdLoop")
                    return true;
                else
                    return false;
        }
        else if (state == "Crouch")
        {
            if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip != null)
                if (_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Crouch_WalkFwdLoop")
                    return true;
                else
                    return false;
        }

        return false;
    }


    #region Photon_RPC

    [PunRPC]
    public void updatePlayerName(Player targetPlayer)
    {
    }

    /// <summary>
    /// Plays one random clip from m_FootstepSounds at the given volume, but only while the saved
    /// effectToggleStatus is 0. PlayerPrefs.GetInt returns 0 for a missing key, so effects sound
    /// until that key holds another value.
    /// </summary>
    [PunRPC]
    public void playWalkSoundRPC(float vol)
    {
        if (PlayerPrefs.GetInt("effectToggleStatus") == 0)
        {
            // Integer Random.Range excludes the upper bound, so n can be any valid index; the
            // array needs at least one clip or the indexing throws.
            int n = UnityEngine.Random.Range(0, m_FootstepSounds.Length);
            var locCharV = m_FootstepSounds[n].length;

            m_AudioSource.PlayOneShot(m_FootstepSounds[n], vol);
        }
    }


    /// <summary>
    /// Plays any given clip under the same effectToggleStatus gate, with no random pick and no
    /// throttling.
    /// </summary>
    public void playCustomAudioClip(AudioClip c, float vol)
    {
        if (PlayerPrefs.GetInt("effectToggleStatus") == 0)
            m_AudioSource.PlayOneShot(c, vol);
    }

    /// <summary>
    /// Maps a sound name to a clip from MainSystemController.MainController._SoundSystem and plays
    /// it once on this AudioSource, under the effectToggleStatus gate. Names are exact and
    /// case-sensitive, and unknown names play nothing. Only IceShovelFillSound and BatHit use
    /// soundLevel; the rest have fixed volumes. The first block is separate if statements; from
    /// coughSound on it is one else-if chain.
    /// </summary>
    [PunRPC]
    public void playCustomSoundRPC(string soundActionType, float soundLevel = 1)
    {
        if (PlayerPrefs.GetInt("effectToggleStatus") == 0)
        {
            if (soundActionType == "slidingSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.slidingSound, 0.25f);
            }
            if (soundActionType == "TrapOpening")
            {
                // Array-backed sounds pick a random clip with Random.Range(0, Length), so each
                // such array needs at least one clip.
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.trapOpening[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.trapOpening.Length)], 1);
            }

            if (soundActionType == "IceShovelFillSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.shovelIcePickSound, soundLevel);
            }

            if (soundActionType == "OrderCompleted")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.orderCompleted, 0.8f);
            }
            if (soundActionType == "OrderNotCompleted")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.displacementSound, 0.1f);
            }

            if (soundActionType == "CashSpent")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.cashSpent, 1);
            }
            if (soundActionType == "CashEarned")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.cashEarned, 1);
            }
            if (soundActionType == "MorningTimeNotify")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.cashEarned, 1);
            }
            if (soundActionType == "NewUnlock")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.newUnlock, 0.5f);
            }
            if (soundActionType == "AchiRecipe")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.recipeUnlockedSound, 0.5f);
            }

            if (soundActionType == "LevelUp")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.levelUpgrade, 1);
            }
            if (soundActionType == "LevelBonus")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.levelBonusSound, 1);
            }

            if (soundActionType == "TrapClosing")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.trapClosing[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.trapClosing.Length)], 1);
            }
            if (soundActionType == "BatHit")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.batHitSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.batHitSounds.Length)], soundLevel);
            }
            if (soundActionType == "AxeStucked")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.axeStuckedSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.axeStuckedSounds.Length)], 1.25f);
            }

            if (soundActionType == "FemaleCustomerSatisfactionPositive")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.femaleSatisfactionPositiveSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.femaleSatisfactionPositiveSounds.Length)], 0.75f);
            }
            if (soundActionType == "MaleCustomerSatisfactionPositive")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.maleSatisfactionPositiveSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.maleSatisfactionPositiveSounds.Length)], 0.75f);
            }
            if (soundActionType == "FemaleCustomerSatisfactionNeutral")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.femaleSatisfactionNeutralSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.femaleSatisfactionNeutralSounds.Length)], 0.75f);
            }
            if (soundActionType == "MaleCustomerSatisfactionNeutral")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.maleSatisfactionNeutralSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.maleSatisfactionNeutralSounds.Length)], 0.75f);
            }
            if (soundActionType == "FemaleCustomerSatisfactionNegative")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.femaleSatisfactionNegativeSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.femaleSatisfactionNegativeSounds.Length)], 0.75f);
            }
            if (soundActionType == "MaleCustomerSatisfactionNegative")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.maleSatisfactionNegativeSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.maleSatisfactionNegativeSounds.Length)], 0.75f);
            }
            if (soundActionType == "ManualGrind")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.manualGrindSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.manualGrindSounds.Length)], 1);
            }
            if (soundActionType == "AxeStamped")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.axeStampSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.axeStampSounds.Length)], 1.25f);
            }
            if (soundActionType == "Punching")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.punchingSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.punchingSounds.Length)], 0.4f);
            }
            if (soundActionType == "PunchingApplied")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.punchingAppliedSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.punchingAppliedSounds.Length)], 0.7f);
            }
            if (soundActionType == "craftingSound")
            {
                // Started by name, so each request runs a new, independent copy of
                // CraftingSoundNum, and two quick requests overlap their clip sequences.
                StartCoroutine("CraftingSoundNum");
            }

            if (soundActionType == "fishingRodePrepare")
            {
                // The three fishing-rod names use fixed indices 0, 1 and 2, so fishingRodeSounds
                // needs at least three clips in that order.
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.fishingRodeSounds[0], 0.75f);
            }
            if (soundActionType == "fishingRodeSwoosh")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.fishingRodeSounds[1], 0.75f);
            }
            if (soundActionType == "fishingRodePullBack")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.fishingRodeSounds[2], 0.75f);
            }

            if (soundActionType == "animalProcessing")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.animalProcessingSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.animalProcessingSounds.Length)], 1f);
            }
            if (soundActionType == "stakeRopeSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.stakeRopeSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.stakeRopeSounds.Length)]);
            }
            if (soundActionType == "coughSound")
            {
                // Cough, yawn, shiver and jump-breath sounds choose by the saved
                // characterGenderType, 0 or 1, and take index 0 or 1 or the matching clip.
                // snoreSound checks the same values but picks randomly, and any other value plays
                // nothing.
                if (PlayerPrefs.GetInt("characterGenderType") == 0)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.coughSounds[0], 0.1f);
                }
                else if (PlayerPrefs.GetInt("characterGenderType") == 1)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.coughSounds[1], 0.1f);
                }
            }
            else if (soundActionType == "snoreSound")
            {
                if (PlayerPrefs.GetInt("characterGenderType") == 0)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.snoreSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.snoreSounds.Length)], 0.15f);
                }
                else if (PlayerPrefs.GetInt("characterGenderType") == 1)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.snoreSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.snoreSounds.Length)], 0.15f);
                }
            }
            else if (soundActionType == "stomachRumble")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.stomachRumbleSounds, 0.5f);
            }
            else if (soundActionType == "yawnSound")
            {
                if (PlayerPrefs.GetInt("characterGenderType") == 0)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.yawnSounds[0], 0.8f);
                }
                else if (PlayerPrefs.GetInt("characterGenderType") == 1)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.yawnSounds[1], 0.8f);
                }
            }
            else if (soundActionType == "shiverSound")
            {
                if (PlayerPrefs.GetInt("characterGenderType") == 0)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.shiverSounds[0], 0.4f);
                }
                else if (PlayerPrefs.GetInt("characterGenderType") == 1)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.shiverSounds[1], 0.4f);
                }
            }
            else if (soundActionType == "rainAndThunderStarting")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.rainAndThunderStart, 0.35f);
            }
            else if (soundActionType == "thunderClap")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.thunderClapSound, 0.2f);
            }
            else if (soundActionType == "maleHurt")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.maleHurt[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.maleHurt.Length)], 0.25f);
            }
            else if (soundActionType == "femaleHurt")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.femaleHurt[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.femaleHurt.Length)], 0.25f);
            }
            else if (soundActionType == "BrokenUtilitySound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.utilityBrokeSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.utilityBrokeSounds.Length)], 0.5f);
            }
            else if (soundActionType == "PenBroke")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.penBroke);
            }
            else if (soundActionType == "markerSound" && Time.time - lastButtonClickTime_MarkerSound >= 0.25f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.markerSounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.markerSounds.Length)], 0.25f);
                // Requests inside the 0.25 s gap fail the branch condition, run through the
                // remaining branches unmatched and play nothing. The timestamp moves only on a
                // play, so after a play at 10.00 a request at 10.20 is dropped and one at 10.30
                // plays.
                lastButtonClickTime_MarkerSound = Time.time;
            }
            else if (soundActionType == "breatheJump")
            {
                if (PlayerPrefs.GetInt("characterGenderType") == 0)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.breatheJump);
                }
                else if (PlayerPrefs.GetInt("characterGenderType") == 1)
                {
                    m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.femaleBreatheJump, 0.5f);
                }
            }
            else if (soundActionType == "stoneLanding")
            {
                // stoneLanding reuses the footstep clips at volume 0.5 through playWalkSoundRPC,
                // which repeats the effects check.
                playWalkSoundRPC(0.5f);
            }
            else if (soundActionType == "GasStoveSwitch")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.gasStoveSwitchSound, 0.25f);
            }
            else if (soundActionType == "ItemHandle")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.hatchedSwing, 0.175f);
            }
            else if (soundActionType == "CupTakeHand")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.hatchedSwing, 0.45f);
            }
            else if (soundActionType == "RecipeBookOpen")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.recipeBookOpenSound);
            }
            else if (soundActionType == "AchTabOpen")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.recipeBookOpenSound);
            }
            else if (soundActionType == "ChopHitFail_1")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.failedChopping_1, 0.75f);
            }
            else if (soundActionType == "ChopHitFail_2")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.failedChopping_2, 0.75f);
            }
            else if (soundActionType == "ChopHitSucceed_1")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.succeedChopping_1, 0.75f);
            }
            else if (soundActionType == "ChopHitSucceed_2")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.succeedChopping_2, 0.75f);
            }
            else if (soundActionType == "MapOpenedSound" && Time.time - lastButtonClickTime_MapSound >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.mapOpenedSound, 0.75f);
                // Map opening is limited to one sound per 0.1 s in the same way.
                lastButtonClickTime_MapSound = Time.time;
            }
            else if (soundActionType == "DiggingShovelSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.diggingSound, 0.35f);
            }
            else if (soundActionType == "Mining")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.miningSounds[0], 0.5f);
            }
            else if (soundActionType == "DisplacementSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.displacementSound, 0.075f);
            }
            else if (soundActionType == "PositiveNotifySound")
            {
            }
            else if (soundActionType == "QuestChainCompleted")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.questChainUpdatedSound, 0.75f);
            }
            else if (soundActionType == "QuestNodeCompleted")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.newUnlock, 0.55f);
            }
            else if (soundActionType == "StoneImpactSound" && Time.time - lastButtonClickTime_StoneImpact >= 0.15f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.stoneImpacts[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.stoneImpacts.Length)], 0.25f);
                // Stone impacts are limited to one per 0.15 s.
                lastButtonClickTime_StoneImpact = Time.time;
            }
            else if (soundActionType == "QuestDotCompleted")
            {
                // Uses the fixed index 2, so markerSounds needs at least three clips.
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.markerSounds[2], 1.25f);
            }
            else if (soundActionType == "PickUpItem")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.itemPickupSound, 0.45f);
            }
            else if (soundActionType == "PlaceItem")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.placeItemSound, 0.4f);
            }
            else if (soundActionType == "AxeSwing")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.axeSwing, 0.075f);
            }
            else if (soundActionType == "ClickButton" && Time.time - lastButtonClickTime >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.buttonClickSound, 0.2f);
                // ClickButton and MiniClickButton keep separate timestamps, so each is limited to
                // one per 0.1 s without blocking the other.
                lastButtonClickTime = Time.time;
            }
            else if (soundActionType == "MiniClickButton" && Time.time - lastButtonClickTime2 >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.miniButtonClickSound);
                lastButtonClickTime2 = Time.time;
            }
            else if (soundActionType == "ToastNotification")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.toastNotifSound, 0.75f);
            }
            else if (soundActionType == "InfoToastNotification")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.infoToastNotifSound, 0.15f);
            }
            else if (soundActionType == "Lighter")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.lighterSound);
            }
            else if (soundActionType == "HandFlashLightToggleSound" && Time.time - lastButtonClickTime_FlashLightToggleSound >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.handFlashLightSound);
                lastButtonClickTime_FlashLightToggleSound = Time.time;
            }
            else if (soundActionType == "BackpackOpen" && Time.time - lastButtonClickTime_BackPackOpenSound >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.backpackOpenSound, 0.1f);
                lastButtonClickTime_BackPackOpenSound = Time.time;
            }
            else if (soundActionType == "BackpackClose" && Time.time - lastButtonClickTime_BackPackCloseSound >= 0.1f)
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.backpackCloseSound, 0.05f);
                lastButtonClickTime_BackPackCloseSound = Time.time;
            }
            else if (soundActionType == "Eat")
            {
                // Eating and both drinking variants run as coroutines started by name, so repeated
                // requests overlap, and the effects gate is checked only when each one starts.
                StartCoroutine("EatSoundNum");
            }
            else if (soundActionType == "Drink")
            {
                StartCoroutine("DrinkSoundNum");
            }
            else if (soundActionType == "DrinkWithoutPop")
            {
                StartCoroutine("DrinkWithoutPopsSoundNum");
            }

            else if (soundActionType == "BinThrow")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.binThrow, 0.25f);
            }
            else if (soundActionType == "SprayShake")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.sprayShake, 0.75f);
            }
            else if (soundActionType == "TrashFall")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.trashFall, 0.4f);
            }
            else if (soundActionType == "Broom")
            {
                // Always uses index 1, so broom needs at least two clips.
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.broom[1], 0.5f);
            }
            else if (soundActionType == "DoorBell")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.doorBell[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.doorBell.Length)], 0.5f);
            }
            else if (soundActionType == "ElectricityCame")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.electricityCame, 0.375f);
            }
            else if (soundActionType == "DoorOpening")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.doorOpening, 0.5f);
            }
            else if (soundActionType == "DoorClosing")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.doorClosing, 0.075f);
            }
            else if (soundActionType == "CheapCabinetDoorSound")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.cheapCabinetDoorSound, 0.7f);
            }
            else if (soundActionType == "FuseBoxSwitch")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.fuseBoxClick, 0.5f);
            }
            else if (soundActionType == "PoliceSiren")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.policeSirenSound, 0.35f);
            }
            else if (soundActionType == "TestFuseBoxSwitch")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.fuseBoxClick, 0.1f);
            }
            else if (soundActionType == "Mop")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.mop, 0.75f);
            }
            else if (soundActionType == "PaintRoller")
            {
                m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.paintRoller[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.paintRoller.Length)], 0.75f);
            }
        }
    }


    /// <summary>
    /// Plays three random eating clips at 0.5 s, 1.5 s and 2.75 s after starting, from waits of
    /// 0.5, 1.0 and 1.25 s. It does not recheck effectToggleStatus.
    /// </summary>
    public IEnumerator EatSoundNum()
    {
        yield return new WaitForSeconds(0.5f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.eat_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.eat_Sounds.Length)]);

        yield return new WaitForSeconds(1.0f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.eat_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.eat_Sounds.Length)]);

        yield return new WaitForSeconds(1.25f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.eat_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.eat_Sounds.Length)]);
    }

    /// <summary>
    /// Plays itemCraftSounds 0, 1 and 2 at 0, 1.5 and 4.0 s, then waits one more second before
    /// ending; it needs at least three clips.
    /// </summary>
    public IEnumerator CraftingSoundNum()
    {
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.itemCraftSounds[0], 0.5f);

        yield return new WaitForSeconds(1.5f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.itemCraftSounds[1], 0.5f);

        yield return new WaitForSeconds(2.5f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.itemCraftSounds[2], 0.5f);

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Plays one opening clip at 0.25 s, then four random drinking clips at 0.75, 1.35, 1.95 and
    /// 2.55 s.
    /// </summary>
    public IEnumerator DrinkSoundNum()
    {
        yield return new WaitForSeconds(0.25f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.bottleCanOpen_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.bottleCanOpen_Sounds.Length)]);

        yield return new WaitForSeconds(0.5f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);
    }

    /// <summary>
    /// The two 0.25 s waits put the first drinking clip at 0.5 s, with three more at 1.1, 1.7 and
    /// 2.3 s and no opening clip.
    /// </summary>
    public IEnumerator DrinkWithoutPopsSoundNum()
    {
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);

        yield return new WaitForSeconds(0.6f);
        m_AudioSource.PlayOneShot(MainSystemController.MainController._SoundSystem.drink_Sounds[UnityEngine.Random.Range(0, MainSystemController.MainController._SoundSystem.drink_Sounds.Length)]);
    }


    #endregion

    /// <summary>
    /// Returns at once when the status is unchanged, so listeners hear only real transitions; it
    /// passes null where an IK data callback could go.
    /// </summary>
    public void ChangeStatus(Status s)
    {
        if (status == s) return;
        status = s;
        if (onStatusChange != null) onStatusChange.Invoke(status, null);
    }
    /// <summary>
    /// Same rule, but hands listeners a callback that supplies IKData for the new status.
    /// </summary>
    public void ChangeStatus(Status s, Func<IKData> call)
    {
        if (status == s) return;
        status = s;
        if (onStatusChange != null) onStatusChange.Invoke(status, call);
    }


    /// <summary>
    /// Creates the event when it is null, so a listener can be added even if no event was assigned.
    /// </summary>
    public void AddToStatusChange(UnityAction<Status, Func<IKData>> action)
    {
        if (onStatusChange == null)
            onStatusChange = new StatusEvent();
        onStatusChange.AddListener(action);
    }
    /// <summary>
    /// Gives the movement type this player's PlayerMovement and PlayerInput, remembers it as the
    /// wallrun or swimming handler when it is one, and appends it. Both components are fetched in
    /// Start, so a registration made before Start hands over nulls. Registering the same object
    /// twice adds it twice.
    /// </summary>
    public void AddMovementType(MovementType move)
    {
        if (movements == null) movements = new List<MovementType>();
        move.SetPlayerComponents(movement, playerInput);
        if (move as WallrunMovement != null)
        {
            wallrun = move as WallrunMovement;
        }
        else if (move as SurfaceSwimmingMovement != null)
        {
            swimming = move as SurfaceSwimmingMovement;
        }
        movements.Add(move);
    }
    /// <summary>
    /// Returns null until a SurfaceSwimmingMovement has been registered.
    /// </summary>
    public SurfaceSwimmingMovement GetSwimmingMovement() { return swimming; }


    #region Build_Helper_Mode

    public void activateBuildingMode(itemCategory _itemCategory)
    {
    }
    public void deActivateBuildingMode()
    {
    }

    #endregion


    /// <summary>
    /// Fetches input, movement, camera and optional animation helpers, builds PlayerInfo from the
    /// controller's radius and height, fills stamina and starts the footstep loop.
    /// </summary>
    private void Start()
    {
        playerInput = GetComponent<PlayerInput>();
        movement = GetComponent<PlayerMovement>();
        // The reset callback writes status directly instead of calling ChangeStatus, so a reset
        // fires no onStatusChange event.
        movement.AddToReset(() => { status = Status.walking; });
        camera = GetComponentInChildren<CameraMovement>();
        // AnimateLean and AnimateCameraLevel are optional; when either is missing its field stays
        // null, and UpdateLean returns at once without a lean helper.
        if (GetComponentInChildren<AnimateLean>()) animateLean = GetComponentInChildren<AnimateLean>();
        if (GetComponentInChildren<AnimateCameraLevel>()) animateCamLevel = GetComponentInChildren<AnimateCameraLevel>();
        info = new PlayerInfo(movement.controller.radius, movement.controller.height);
        // Half the height change when crouching: with crouchHeight 1 and a 2-unit controller, (1 -
        // 2) / 2 gives -0.5.
        crouchCamAdjust = (crouchHeight - info.height) / 2.0f;
        stamina = sprintTime;



        // Started by name, so StopCoroutine with the same string can end it. Start has no
        // ownership check, so every copy of the player runs this loop.
        StartCoroutine("PlayPlayerFootStepSoundNum"); // Custom Walking sound play
    }


    /// <summary>
    /// Runs only on the owning client. Each frame it applies the teleport pin and yaw refresh, then
    /// interaction, moving status, movement-type checks and lean, in that order, so the checks see
    /// this frame's canInteract and status.
    /// </summary>
    void Update()
    {
        if (!photonView.IsMine) return;
        if (teleportPlayerObj != null)
        {
            this.gameObject.transform.position = teleportPlayerObj.transform.position;
        }


        // Both helper objects must be set; otherwise requiredRotationVal keeps its last value.
        if (dummyMain_RotateObject != null && dummy_RotatePositionerObject != null)
        {
            dummyMain_RotateObject.transform.position = new Vector3(this.transform.position.x, dummy_RotatePositionerObject.transform.position.y, this.transform.position.z);
            requiredRotationVal = dummyMain_RotateObject.transform.rotation.eulerAngles.y;
        }


        UpdateInteraction();
        UpdateMovingStatus();
        // Disabled movement types are skipped; each enabled one receives the current canInteract.
        foreach (MovementType move in movements)
            if (move.enabled)
                move.Check(canInteract);
        UpdateLean();
        UpdateCamLevel();
    }


    /// <summary>
    /// A status whose enum value is 5 or more switches interaction off at once. Below that,
    /// interaction comes back only when the controller is grounded or moving downward, so it stays
    /// off while the player is rising in the air.
    /// </summary>
    void UpdateInteraction()
    {
        if ((int)status >= 5)
        {
            canInteract = false;

        }
        else if (!canInteract)
        {
            if (movement.grounded || movement.moveDirection.y < 0) canInteract = true;
        }
    }

    /// <summary>
    /// Sets only idle, walking or sprinting. When the status value is above 1 and isSprinting is
    /// false, it leaves the status alone.
    /// </summary>
    void UpdateMovingStatus()
    {
        if ((int)status > 1 && !isSprinting())
            return;
        // Input magnitude at or below 0.1 counts as no input and sets idle.
        if (playerInput.input.magnitude > 0.1f)
        {
            // shouldSprint also updates forceSprintReserve, which is why it runs on every frame
            // with input. The run flag below then decides the final status, so listeners can see
            // two transitions in one frame.
            ChangeStatus((shouldSprint() ? Status.sprinting : Status.walking));
            if (playerInput.run) ChangeStatus(Status.sprinting);
            else ChangeStatus(Status.walking);
        }
        else
        {
            ChangeStatus(Status.idle);
        }


    }
    /// <summary>
    /// A sprint needs run held and forward input above zero. While not sliding, a player not
    /// already sprinting also needs stamina of at least sprintMinimum, or sprintReserve once
    /// forceSprintReserve is set. With the defaults, stamina 3 passes the normal test (3 &gt;= 2)
    /// but fails after exhaustion (3 &lt; 4).
    /// </summary>
    public bool shouldSprint()
    {
        bool sprint = false;
        sprint = playerInput.run && playerInput.input.y > 0;
        // Sliding skips every stamina test, so the result is just the run-and-forward check.
        if (status != Status.sliding)
        {
            if (!isSprinting())
            {
                if (forceSprintReserve && stamina < sprintReserve)
                    return false;
                else if (!forceSprintReserve && stamina < sprintMinimum)
                    return false;
            }
            // This test also applies to a player already sprinting, so an ongoing sprint ends when
            // stamina reaches zero.
            if (stamina <= 0.0f)
            {
                forceSprintReserve = true;
                return false;
            }
        }
        if (sprint)
            forceSprintReserve = false;
        return sprint;
    }

    /// <summary>
    /// Builds the lean from the status: x takes the wall side while wall running, y is -1 when
    /// sliding and +1 when climbing a ledge or vaulting. Any other status sends zero, which
    /// releases the lean.
    /// </summary>
    void UpdateLean()
    {
        if (animateLean == null) return;
        Vector2 v = Vector2.zero;
        if (status == Status.wallRunning)
            v.x = getWallrunDir();
        if (status == Status.sliding) v.y = -1f;
        else if (status == Status.climbingLedge || status == Status.vaulting) v.y = 1f;

        animateLean.SetLean(v);
    }
    void UpdateCamLevel()
    {
    }
    /// <summary>
    /// Returns 0 when no wallrun movement is registered; otherwise it returns the side that the
    /// wallrun reports.
    /// </summary>
    int getWallrunDir()
    {
        int dir = 0;
        if (wallrun != null)
            dir = wallrun.getWallDir();
        return dir;
    }



    /// <summary>
    /// Each physics step runs Movement on the first registered type whose changeTo equals the
    /// status and stops there; if none matches, DefaultMovement runs. Unlike Update, this runs on
    /// every copy of the player.
    /// </summary>
    void FixedUpdate()
    {
        foreach (MovementType move in movements)
            if (status == move.changeTo)
            {
                move.Movement();
                return;
            }
        DefaultMovement();
    }

    void DefaultMovement()
    {
        if (isSprinting() && isCrouching())
            Uncrouch();

        // Moving waits until the animation controller exists and pauses while the in-game pause
        // menu is open; input and the sprint and crouch flags go to PlayerMovement.Move.
        if (MainSystemController.MainController._animationController != null)
            if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
                movement.Move(playerInput.input, isSprinting(), isCrouching());
    }
    /// <summary>
    /// Sprinting counts only while grounded, so a sprint status in the air reads as not sprinting,
    /// both here and in UpdateMovingStatus.
    /// </summary>
    public bool isSprinting() { return status == Status.sprinting && movement.grounded; }
    public bool isWalking()
    {
        // Walking also needs a nonzero controller speed and ground contact, so standing still with
        // a walking status returns false.
        if (status == Status.walking) return movement.controller.velocity.magnitude > 0f && movement.grounded;
        else return false;
    }



    public bool isCrouching() { return status == Status.crouching; }


    void CheckCrouching()
    {
    }



    /// <summary>
    /// With setStatus true, it switches to crouching and closes open tutorials through the UI
    /// controller; with false it does nothing.
    /// </summary>
    public void Crouch(bool setStatus)
    {


        if (setStatus)
        {
            ChangeStatus(Status.crouching);
            MainSystemController.MainController._gameUIController._TutorialController.closeAllTutorials(false);
        }

    }
    public bool Uncrouch()
    {
        // Always returns to walking and reports true; ChangeStatus raises no event if the player
        // is already walking.
        ChangeStatus(Status.walking);
        return true;
    }



    /// <summary>
    /// Can add collision/trigger detection, let player climb, etc.
    /// </summary>
    public bool hasObjectInfront(float dis, LayerMask layer)
    {
        // The sweep uses a capsule of radius 0.25 whose axis runs from 0.25 units ahead of the
        // pivot down by info.halfheight. It moves forward by dis on the given layers, and a single
        // hit of any kind gives true.
        const float rad = 0.25f;
        Vector3 bottom = transform.position + transform.forward * rad;
        Vector3 top = bottom - transform.up * info.halfheight;
        RaycastHit[] hits = Physics.CapsuleCastAll(bottom, top, rad, transform.forward, dis, layer);
        return hits.Length >= 1;
    }
    /// <summary>
    /// dir picks the side, 1 for right and -1 for left. The capsule axis is shifted 0.25 to that
    /// side and runs from info.radius above that point to info.radius below it. It then sweeps only
    /// 0.05 units further sideways, so only a wall nearly touching the player counts.
    /// </summary>
    public bool hasWallToSide(int dir, LayerMask layer)
    {
        const float rad = 0.25f;
        Vector3 bottom = transform.position + transform.right * rad * dir;
        Vector3 top = bottom - transform.up * info.radius;
        RaycastHit[] hits = Physics.CapsuleCastAll(bottom + transform.up * info.radius, top, rad, transform.right * dir, 0.05f, layer);
        return hits.Length >= 1;
    }
}
#endregion
