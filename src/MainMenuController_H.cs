/*
 * Drives the main menu in build index 0 and the pause menu in gameplay scenes. It seeds first-run
 * settings in PlayerPrefs, applies resolution and quality, and moves between UI canvases through
 * Fader, which darkens a full-screen image, swaps the two canvases while it is dark and fades
 * back. While a transition runs, canInteractable is false and nearly every button handler returns
 * early, so handlers take effect one at a time. Back navigation uses _PauseMenuStack, a list of
 * handler names that Update or MenuUpdate pops and calls by name when Escape or the gamepad east
 * button is pressed. Multiplayer steps depend on Photon's connection state and room properties,
 * while play mode and save slots live in PlayerPrefs keys.
 */
using AdvancedCustomizableSystem;
using OBVODEX;
using DG.Tweening;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#nullable disable
/// <summary>
/// Derives from MonoBehaviourPunCallbacks so that Photon callbacks such as OnLeftRoom reach it.
/// Build index 0 is treated as the menu scene. Any other index is treated as gameplay, where the
/// code reaches other systems through MainSystemController.MainController, so that object must
/// exist there.
/// </summary>
public class MainMenuController_H : MonoBehaviourPunCallbacks
{
  /// <summary>
  /// FaderNum clears this at the start of a transition and sets it again when the fade-out ends.
  /// Handlers that check it drop clicks made during a fade, and Fader itself refuses to start a
  /// second transition while one is running.
  /// </summary>
  [HideInInspector]
  public bool canInteractable = true;
  /// <summary>
  /// Seconds for each half of a fade. A full Fader transition lasts 2 × faderTime + 0.1 s of real
  /// time, so the default 0.35 unlocks input after 0.8 s. ObjectSwitcherNum and loadSceneNumerator
  /// also derive their waits from it.
  /// </summary>
  public float faderTime = 0.35f;
  /// <summary>
  /// Captured at the end of Start. ContiuneGames restores it when it closes the pause menu, after
  /// having set Time.timeScale to 0 when it opened the menu.
  /// </summary>
  private float defaultTimeScale = 1f;
  [SerializeField]
  private PlayerInput menuPlayerInput;
  public LocalizationManager _LocalizationManager;
  public UnityEngine.InputSystem.InputActionAsset actions;
  public GameObject RootCanvas;
  public GameObject StaticCanvas;
  public GameObject PhotonMainCanvas;
  public GameObject PhotonScripts;
  public GameObject FaderCanvas;
  public GameObject WholeUI;
  public GameObject CampingSimulatorHeadText;
  /// <summary>
  /// Each element needs a UI Button component. Update enables these buttons only while Photon
  /// reports ConnectedToMasterServer, and disables them in every other client state.
  /// </summary>
  public GameObject[] MultiplayerMenuButtonsRequiredConnection;
  public GameObject StartGamePhotonButton;
  public GameObject StartGameMenuButton;
  public GameObject StartGameMenuButtonAllSetAndReady;
  public Text StartGameMenuButtonText;
  public Text StartGameMenuButtonAllSetAndReadyText;
  public Text ReadyGameMenuButtonText;
  public GameObject StartGameReadyButtonOnline;
  public GameObject StartGameReadyButtonOffline;
  public GameObject MainMenuCanvas;
  public GameObject DevBlogCanvas;
  public GameObject SinglePlayerCanvas;
  public GameObject OfflineCreateRoomCanvas;
  public GameObject MultiPlayerCanvas;
  public GameObject MultiCreateGameCanvas;
  public GameObject RoomSettingsGameCanvas;
  public GameObject MultiInsideRoomCanvas;
  public GameObject MultiJoinGameCanvas;
  public GameObject MultiRandomJoinGameCanvas;
  public GameObject MultiBackpackLoadingGameCanvas;
  public GameObject MultiGameAboutToStartCanvas;
  public GameObject PrepareCreateRoomCanvas;
  public GameObject LoadSingleSlotCanvas;
  public GameObject LoadMultiSlotCanvas;
  public GameObject LoadSingleSavingPop;
  public GameObject LoadSingleLoadingPop;
  public GameObject LoadMultiSavingPop;
  public GameObject LoadMultiLoadingPop;
  public GameObject CharacterSelectCanvas;
  public GameObject OptionsCanvas;
  public GameObject ControllerCanvas;
  public GameObject GameplayCanvas;
  public GameObject GraphicsCanvas;
  public GameObject TutorialsCanvas;
  public GameObject AreYouSureQuitMenu;
  public GameObject AreYouSureReturnMenuMenu;
  public Text ServerGameNameText;
  public InputField RoomNameInputField;
  public InputField CafeNameInputField;
  public GameObject FPSCapVSYNCSlider;
  public Text FPSCapText;
  public Text FOVSliderText;
  /// <summary>
  /// Each slot object must carry a LoadSlotIdentifier, because SaveFinished asks every one of them
  /// to reload its data after a save.
  /// </summary>
  public GameObject[] LoadSlots;
  [Space]
  public GameObject CustomizationPlayerMale;
  public GameObject CustomizationPlayerFemale;
  public GameObject CustomizationSystemMale;
  public GameObject CustomizationSystemFemale;
  public GameObject[] MenuOtherPlayer_1;
  public GameObject[] MenuOtherPlayer_2;
  public GameObject[] MenuOtherPlayer_3;
  public AudioSource _S;
  public AudioClip _buttonClickSound;
  /// <summary>
  /// The three map arrays are parallel and indexed by currentMapIndex. mapContainers sets the loop
  /// length, so mapContainers2 and mapContainers3 need at least as many elements, or MapSelect and
  /// MapSet will index past their ends.
  /// </summary>
  public GameObject[] mapContainers;
  public GameObject[] mapContainers2;
  public GameObject[] mapContainers3;
  /// <summary>
  /// Indexed by the "currentQualityIndex" pref. Awake seeds that pref to 3 on first run, so Start
  /// needs at least four containers. QualityPipelines is read with the same index and needs a
  /// pipeline for every reachable index.
  /// </summary>
  public GameObject[] qualityContainers;
  public RenderPipelineAsset[] QualityPipelines;
  public TMP_Text cafeNameText;
  public AudioSource MenuMusicSource;
  /// <summary>
  /// Time of the last menu click sound. playButtonClickSound skips any click that comes within 0.1
  /// s of it.
  /// </summary>
  private float lastButtonClickTime;
  public InputField playerCountField;
  /// <summary>
  /// moveToBackpackStage ignores presses that come within 0.5 s of this time, so a double click
  /// does not send the room property change twice.
  /// </summary>
  private float lastMoveToBackpackStageButtonClickedTime;
  /// <summary>
  /// saveGameUIFlag is set while the save-slot picker is open, and Escape in MenuUpdate cancels it.
  /// savingGameUIFlag covers the 3 s between SaveGameSuccessUI and SaveFinished, and MenuUpdate
  /// ignores all menu input while it is set. loadingGameUIFlag is set once a slot load begins.
  /// </summary>
  public bool saveGameUIFlag;
  public bool savingGameUIFlag;
  public bool loadingGameUIFlag;
  /// <summary>
  /// Holds the chosen slot across the delayed Invoke of SaveFinished, which takes no parameters.
  /// </summary>
  private int _slotId;
  /// <summary>
  /// Set by LoadGameSuccessUI so that a second click cannot start a second load. Start clears it in
  /// the menu scene.
  /// </summary>
  public bool isGameLoading;
  public int currentMapIndex;
  /// <summary>
  /// Names of parameterless methods on this component, used as a back-navigation stack. Opening
  /// handlers push their matching Back handler's name, and back input calls the last name through
  /// MonoBehaviour.Invoke. Every entry must therefore spell an existing method name exactly. Back
  /// handlers remove the last entry only when their own name is still present.
  /// </summary>
  public List<string> _PauseMenuStack = new List<string>();
  /// <summary>
  /// Current alpha tweens on RootCanvas (T) and StaticCanvas (T2). Every show or hide kills both
  /// before starting new ones, so an opposing fade still running cannot override the new target.
  /// </summary>
  private Tween T;
  private Tween T2;
  public float menuEscInputTime;
  private float TweenTime = 0.25f;
  /// <summary>
  /// Update retunes matchWidthOrHeight on these scalers every frame, choosing the values by whether
  /// Screen.width exceeds 4000 pixels.
  /// </summary>
  public CanvasScaler canvasScaler;
  public CanvasScaler staticCanvasScaler;
  public CanvasScaler cafeCanvasScaler;
  public CanvasScaler popupCanvasScaler;
  public CanvasScaler inventoryCanvasScaler;
  /// <summary>
  /// While this overlay is active in the hierarchy, Update ignores back input. It must also be
  /// assigned for Update's back handling to run at all.
  /// </summary>
  public GameObject rebindOverrideOverlayObject;
  [Space]
  public List<Vector2> AllResolutions = new List<Vector2>();
  /// <summary>
  /// Pending resolution. ChangeResolution changes it, and only SetResolution applies it to the
  /// screen and persists it.
  /// </summary>
  private int width;
  private int height;
  public Text ResolutionValue;

  /// <summary>
  /// Restores input rebinds saved as JSON under "rebinds". A missing or empty value leaves the
  /// asset's default bindings. Passing true removes any existing overrides before the saved ones
  /// are applied.
  /// </summary>
  public void LoadBindings()
  {
    string rebinds = PlayerPrefs.GetString("rebinds");
    if (string.IsNullOrEmpty(rebinds))
      return;
    this.actions.LoadBindingOverridesFromJson(rebinds, true);
  }

  /// <summary>
  /// PlayerPrefs.GetInt returns 0 for a missing key, so each "Set…FirstTime" flag marks whether its
  /// setting has been seeded. Each default is written only once, which keeps the player's later
  /// changes. This seeding runs only in the menu scene, while bindings are loaded in every scene.
  /// </summary>
  private void Awake()
  {
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      if (PlayerPrefs.GetInt("SetQualitySettingsFirstTime") == 0)
      {
        PlayerPrefs.SetInt("currentQualityIndex", 3);
        PlayerPrefs.SetInt("SetQualitySettingsFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetSoundsFirstTime") == 0)
      {
        PlayerPrefs.SetFloat("_SoundsValue", 1f);
        PlayerPrefs.SetInt("SetSoundsFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetMusicFirstTime") == 0)
      {
        PlayerPrefs.SetFloat("_MusicValue", 0.25f);
        PlayerPrefs.SetInt("SetMusicFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetMouseSensitivityFirstTime") == 0)
      {
        PlayerPrefs.SetFloat("_SensitivityValue", 0.625f);
        PlayerPrefs.SetInt("SetMouseSensitivityFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetFPSCapFirstTime") == 0)
      {
        PlayerPrefs.SetFloat("_FPSCapValue", 60f);
        PlayerPrefs.SetInt("SetFPSCapFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetFOVSliderFirstTime") == 0)
      {
        PlayerPrefs.SetFloat("_FOVSliderValue", 80f);
        PlayerPrefs.SetInt("SetFOVSliderFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetInvertedMouseFirstTime") == 0)
      {
        PlayerPrefs.SetInt("_InvertedMouseToggleValue", 0);
        PlayerPrefs.SetInt("SetInvertedMouseFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetInteractionsModeFirstTime") == 0)
      {
        PlayerPrefs.SetInt("_InteractionsModeToggleValue", 0);
        PlayerPrefs.SetInt("SetInteractionsModeFirstTime", 1);
      }
      if (PlayerPrefs.GetInt("SetVSYNCModeFirstTime") == 0)
      {
        PlayerPrefs.SetInt("_VSYNCModeToggleValue", 0);
        PlayerPrefs.SetInt("SetVSYNCModeFirstTime", 1);
      }
      // These three toggles are not guarded by their flags. They are reset to 0 every time the
      // menu scene loads, even though their flags are also set.
      PlayerPrefs.SetInt("_PeacefulModeToggleValue", 0);
      PlayerPrefs.SetInt("SetPeacefulModeFirstTime", 1);
      PlayerPrefs.SetInt("_FriendlyFireModeToggleValue", 0);
      PlayerPrefs.SetInt("SetFriendlyFireModeFirstTime", 1);
      PlayerPrefs.SetInt("_TutorialsModeToggleValue", 0);
      PlayerPrefs.SetInt("SetTutorialsModeFirstTime", 1);
    }
    this.LoadBindings();
  }

  /// <summary>
  /// The save-file flag is written first, so it stays 1 even when the method returns early because
  /// the Offline or Online save folder does not exist.
  /// </summary>
  public void StartGame_FromSaveData(bool isSinglePlayer, int saveSlot)
  {
    PlayerPrefs.SetInt("isGameRunningFromSaveFile", 1);
    if (isSinglePlayer)
    {
      if (!Directory.Exists(Application.persistentDataPath + "/SaveFiles/Offline"))
        return;
      foreach (string file in Directory.GetDirectories(Application.persistentDataPath + "/SaveFiles/Offline/", "*.cmpsim"))
      {
        foreach (FileInfo fileInfo in new DirectoryInfo(file).GetFiles("*.bsim"))
        {
        }
      }
    }
    else
    {
      if (!Directory.Exists(Application.persistentDataPath + "/SaveFiles/Online"))
        return;
      Directory.GetFiles(Application.persistentDataPath + "/SaveFiles/Online/", "*.cmpsim");
    }
  }

  public void StartGame_WithoutSaveFile() => PlayerPrefs.SetInt("isGameRunningFromSaveFile", 0);

  /// <summary>
  /// Runs in every scene. It fills the resolution list, applies the stored resolution, shows the
  /// container for the stored quality index and then applies that quality. The quality index comes
  /// straight from PlayerPrefs, so an index beyond qualityContainers or QualityPipelines will throw
  /// here.
  /// </summary>
  private void Start()
  {
    this.RetrieveAllResolutions();
    this.GetSetResolution();
    this.qualityContainers[PlayerPrefs.GetInt("currentQualityIndex")].SetActive(true);
    this.SetQuality();
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      // Time.time counts from application start, so the device is reset to keyboard and mouse only
      // when the menu loads within the first five seconds, not when the player returns from a game
      // later.
      if (Time.time < 5f)
        PlayerPrefs.SetString("currentControlDevice", "Keyboard&Mouse");
      Time.timeScale = 1f;
      // Returning to the menu clears every play-mode and save-file flag. The mode must then be
      // chosen again through SinglePlayer or MultiPlayer before the Back handlers that branch on
      // it can act.
      PlayerPrefs.SetInt("isPlayModeMultiplayer", 0);
      PlayerPrefs.SetInt("isPlayModeSinglePlayer", 0);
      PlayerPrefs.SetInt("isGameLocalStartFlag", 0);
      PlayerPrefs.SetInt("isGameRunningFromSaveFile", 0);
      this.isGameLoading = false;
      if (PlayerPrefs.GetInt("characterGenderType") == 0)
      {
        this.CustomizationPlayerMale.SetActive(true);
        this.CustomizationPlayerFemale.SetActive(false);
      }
      else if (PlayerPrefs.GetInt("characterGenderType") == 1)
      {
        this.CustomizationPlayerFemale.SetActive(true);
        this.CustomizationPlayerMale.SetActive(false);
      }
      // Both customization models reload from file regardless of which gender is shown, so
      // switching gender later already shows the saved look.
      this.CustomizationPlayerMale.GetComponent<CharacterCustomization>().LoadFromFile("");
      this.CustomizationPlayerFemale.GetComponent<CharacterCustomization>().LoadFromFile("");
      if (PlayerPrefs.GetInt("characterGenderType") == 0)
        this.CustomizationSystemMale.GetComponent<UIControllerDEMO>().CustomizerSystemDataUpdater();
      else if (PlayerPrefs.GetInt("characterGenderType") == 1)
        this.CustomizationSystemFemale.GetComponent<UIControllerDEMO>().CustomizerSystemDataUpdater();
    }
    if (PlayerPrefs.GetInt("isComingFromInGame") == 1)
      PlayerPrefs.SetInt("isComingFromInGame", 0);
    // In the menu scene this captures the 1 set just above. In a gameplay scene it captures
    // whatever time scale was active when Start ran.
    this.defaultTimeScale = Time.timeScale;
  }

  public void TryToConnectPhotonServers(string Username)
  {
    this.StartCoroutine(this.TryingToConnectPhotonServers(Username));
  }

  /// <summary>
  /// Waits 0.1 s of real time, so the delay also holds when Time.timeScale is 0. If the device
  /// reports no network reachability, it gives up without retrying and the login is not attempted.
  /// </summary>
  public IEnumerator TryingToConnectPhotonServers(string Username)
  {
    yield return new WaitForSecondsRealtime(0.1f);
    if (Application.internetReachability != NetworkReachability.NotReachable)
      this.PhotonScripts.GetComponent<LobbyMainPanel>().OnLoginButtonClicked(Username);
  }

  /// <summary>
  /// A nonzero "effectToggleStatus" mutes the sound entirely. In the menu scene the sound plays
  /// locally and sets the 0.1 s throttle time. In gameplay scenes it goes through the animation
  /// controller's sound RPC, which does not update lastButtonClickTime.
  /// </summary>
  public void playButtonClickSound()
  {
    if (PlayerPrefs.GetInt("effectToggleStatus") != 0 || (double) Time.time - (double) this.lastButtonClickTime < 0.10000000149011612)
      return;
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      this._S.PlayOneShot(this._buttonClickSound);
      this.lastButtonClickTime = Time.time;
    }
    else
      MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
  }

  /// <summary>
  /// The two mode prefs written here are read by BackMenu_FromRoomSettings_To_CreateGame, by
  /// BackMenu_FromLoadGame and by Update's ready-button switch. The stack entry lets Escape return
  /// from the single-player canvas.
  /// </summary>
  public void SinglePlayer()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.SinglePlayerCanvas);
    PlayerPrefs.SetInt("isPlayModeMultiplayer", 0);
    PlayerPrefs.SetInt("isPlayModeSinglePlayer", 1);
    this._PauseMenuStack.Add("BackMenu_FromSinglePlayerCanvas");
  }

  /// <summary>
  /// Only runs while connected to the Photon master server. No stack entry is pushed here, so
  /// leaving this canvas goes through BackMenu_FromMultiPlayerCanvas.
  /// </summary>
  public void MultiPlayer()
  {
    if (PhotonNetwork.NetworkClientState != Photon.Realtime.ClientState.ConnectedToMasterServer || !this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.MultiPlayerCanvas);
    PlayerPrefs.SetInt("isPlayModeMultiplayer", 1);
    PlayerPrefs.SetInt("isPlayModeSinglePlayer", 0);
  }

  public void MultiPlayerPrepareCreate()
  {
    if (PhotonNetwork.NetworkClientState != Photon.Realtime.ClientState.ConnectedToMasterServer || !this.canInteractable)
      return;
    this.Fader(this.MultiPlayerCanvas, this.PrepareCreateRoomCanvas);
  }

  public void BackMenu_FromMultiPlayerPrepareCreate()
  {
    this.Fader(this.PrepareCreateRoomCanvas, this.MultiPlayerCanvas);
  }

  public void MultiPlayerCreate()
  {
    if (PhotonNetwork.NetworkClientState != Photon.Realtime.ClientState.ConnectedToMasterServer || !this.canInteractable)
      return;
    this.Fader(this.PrepareCreateRoomCanvas, this.MultiCreateGameCanvas);
    // Proposes the Steam persona name plus "'s Room" as the room name. SetTextWithoutNotify avoids
    // firing the field's value-changed listeners.
    this.RoomNameInputField.SetTextWithoutNotify(SteamFriends.GetPersonaName() + "'s Room");
  }

  public void Multiplayer_RoomSettings()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiCreateGameCanvas, this.RoomSettingsGameCanvas);
  }

  public void SinglePlayer_RoomSettings()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.OfflineCreateRoomCanvas, this.RoomSettingsGameCanvas);
  }

  /// <summary>
  /// Clamps the typed player count to the range 2 to 8. For example, "12" becomes "8" and "1"
  /// becomes "2". int.Parse throws on empty or non-numeric text, so the field must hold digits when
  /// this runs.
  /// </summary>
  public void CheckPlayerCounter()
  {
    if (int.Parse(this.playerCountField.text) > 8)
      this.playerCountField.text = "8";
    if (int.Parse(this.playerCountField.text) >= 2)
      return;
    this.playerCountField.text = "2";
  }

  /// <summary>
  /// Returns to whichever create-room canvas matches the mode prefs. If the prefs match neither
  /// single player nor multiplayer, nothing happens.
  /// </summary>
  public void BackMenu_FromRoomSettings_To_CreateGame()
  {
    if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 0 && PlayerPrefs.GetInt("isPlayModeMultiplayer") == 1)
    {
      if (!this.canInteractable)
        return;
      this.Fader(this.RoomSettingsGameCanvas, this.MultiCreateGameCanvas);
    }
    else
    {
      if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") != 1 || PlayerPrefs.GetInt("isPlayModeMultiplayer") != 0 || !this.canInteractable)
        return;
      this.Fader(this.RoomSettingsGameCanvas, this.OfflineCreateRoomCanvas);
    }
  }

  public void MultiInsideRoom()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiCreateGameCanvas, this.MultiInsideRoomCanvas);
  }

  public void MultiPlayerJoin()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiPlayerCanvas, this.MultiJoinGameCanvas);
  }

  /// <summary>
  /// Opens the Steam overlay's invite dialog.
  /// </summary>
  public void InviteSteamFriends() => SteamFriends.ActivateGameOverlayInviteDialog(new CSteamID());

  /// <summary>
  /// For a new game, it sets the room property "backpackPrep" to true, which Photon sends to every
  /// client in the room, and closes and hides the room so no one else can find or join it. When
  /// playing from a save file, it hands off to LobbyMainPanel's load-start path instead.
  /// </summary>
  public void moveToBackpackStage()
  {
    if (PlayerPrefs.GetInt("isGameRunningFromSaveFile") == 0)
    {
      if ((double) Time.time - (double) this.lastMoveToBackpackStageButtonClickedTime < 0.5)
        return;
      PhotonNetwork.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable()
      {
        {
          "backpackPrep",
          true
        }
      });
      PhotonNetwork.CurrentRoom.IsOpen = false;
      PhotonNetwork.CurrentRoom.IsVisible = false;
      this.lastMoveToBackpackStageButtonClickedTime = Time.time;
    }
    else
    {
      if (PlayerPrefs.GetInt("isGameRunningFromSaveFile") != 1)
        return;
      this.PhotonScripts.GetComponent<LobbyMainPanel>().OnStartLoadGameButtonClicked();
    }
  }

  /// <summary>
  /// Starts the fade to the about-to-start canvas and, in parallel, the coroutine that leaves
  /// Photon and loads the level.
  /// </summary>
  public void moveToLoadingStage()
  {
    this.MultiPlayerGameAboutToStartStage();
    this.StartCoroutine("loadSceneNumerator");
  }

  /// <summary>
  /// Waits one full fade (2 × faderTime, 0.7 s by default) before disconnecting, and another before
  /// loading. Only map index 0 has a level named here, so any other index ends the coroutine
  /// without loading a scene.
  /// </summary>
  private IEnumerator loadSceneNumerator()
  {
    yield return new WaitForSecondsRealtime(this.faderTime * 2f);
    PhotonNetwork.Disconnect();
    yield return new WaitForSecondsRealtime(this.faderTime * 2f);
    if (this.currentMapIndex == 0)
      PhotonNetwork.LoadLevel("Barista Simulator");
  }

  public void SinglePlayerToMapSelectStartStage()
  {
    if (this.canInteractable)
      this.Fader(this.SinglePlayerCanvas, this.OfflineCreateRoomCanvas);
    this._PauseMenuStack.Add("BackMenu_FromCreateGameSinglePlayerCanvas");
  }

  /// <summary>
  /// Setting the save-file flag to 1 routes moveToBackpackStage to the load path.
  /// BackMenu_FromLoadGame sets it back to 0.
  /// </summary>
  public void SinglePlayerToLoadGameStage()
  {
    if (this.canInteractable)
    {
      this.Fader(this.SinglePlayerCanvas, this.LoadSingleSlotCanvas);
      PlayerPrefs.SetInt("isGameRunningFromSaveFile", 1);
    }
    this._PauseMenuStack.Add("BackMenu_FromLoadGame");
  }

  public void BackMenu_FromSinglePlayerToLoadGameStage()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.LoadSingleSlotCanvas, this.SinglePlayerCanvas);
  }

  public void MultiplayerToLoadGameStage()
  {
    if (this.canInteractable)
    {
      this.Fader(this.PrepareCreateRoomCanvas, this.LoadMultiSlotCanvas);
      PlayerPrefs.SetInt("isGameRunningFromSaveFile", 1);
    }
  }

  public void BackMenu_FromMultiplayerToLoadGameStage()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.LoadMultiSlotCanvas, this.PrepareCreateRoomCanvas);
  }

  /// <summary>
  /// Picks the return canvas from the mode prefs and resets the save-file flag, so backing out of
  /// the slot list leads to starting a new game.
  /// </summary>
  public void BackMenu_FromLoadGame()
  {
    if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 0 && PlayerPrefs.GetInt("isPlayModeMultiplayer") == 1)
    {
      this.BackMenu_FromMultiplayerToLoadGameStage();
      PlayerPrefs.SetInt("isGameRunningFromSaveFile", 0);
    }
    else if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 1 && PlayerPrefs.GetInt("isPlayModeMultiplayer") == 0)
    {
      this.BackMenu_FromSinglePlayerToLoadGameStage();
      PlayerPrefs.SetInt("isGameRunningFromSaveFile", 0);
    }
    if (!this._PauseMenuStack.Contains("BackMenu_FromLoadGame"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  /// <summary>
  /// An empty cafe name is replaced by a fixed default before it is stored. MapSet keeps the map
  /// containers and the "currentMapIndex" pref consistent with the selection before the lobby
  /// starts the game.
  /// </summary>
  public void SinglePlayerBackpackLoadStage()
  {
    if (!this.canInteractable)
      return;
    if (this.CafeNameInputField.text == "")
      PlayerPrefs.SetString("CafeName", "Barista Coffee");
    else
      PlayerPrefs.SetString("CafeName", this.CafeNameInputField.text);
    this.MapSet(this.currentMapIndex);
    this.Fader(this.OfflineCreateRoomCanvas, this.MultiGameAboutToStartCanvas);
    this.PhotonScripts.GetComponent<LobbyMainPanel>().OnStartGameButtonClicked();
  }

  public void MultiPlayerBackpackLoadStage()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiInsideRoomCanvas, this.MultiBackpackLoadingGameCanvas);
  }

  public void MultiPlayerGameAboutToStartStage()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiBackpackLoadingGameCanvas, this.MultiGameAboutToStartCanvas);
  }

  public void MultiPlayerRandomJoin()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiPlayerCanvas, this.MultiRandomJoinGameCanvas);
  }

  public void CharacterSelect()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.CharacterSelectCanvas);
  }

  /// <summary>
  /// Reads "characterGenderType" to pick the male or female customization system and fades its
  /// CanvasGroup in while the fader swaps canvases. ObjectSwitcher then hides WholeUI after 2 ×
  /// faderTime, which is after the swap has happened behind the dark screen.
  /// </summary>
  public void StartCharacterSelect()
  {
    if (!this.canInteractable)
      return;
    if (PlayerPrefs.GetInt("characterGenderType") == 0)
    {
      this.CustomizationSystemMale.GetComponent<CanvasGroup>().DOFade(1f, this.faderTime).SetUpdate<Tweener>(true);
      this.Fader(this.CharacterSelectCanvas, this.CustomizationSystemMale);
    }
    else if (PlayerPrefs.GetInt("characterGenderType") == 1)
    {
      this.CustomizationSystemFemale.GetComponent<CanvasGroup>().DOFade(1f, this.faderTime).SetUpdate<Tweener>(true);
      this.Fader(this.CharacterSelectCanvas, this.CustomizationSystemFemale);
    }
    this.ObjectSwitcher(this.WholeUI, false);
  }

  public void Options()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.OptionsCanvas);
    this._PauseMenuStack.Add("BackMenu_FromOptions");
  }

  public void Tutorials()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.TutorialsCanvas);
    this._PauseMenuStack.Add("BackMenu_FromTutorials");
  }

  /// <summary>
  /// Switches canvases directly, without the fader. The flag lets Escape in MenuUpdate close the
  /// slot picker through SaveGameCancelUI.
  /// </summary>
  public void SaveGameUI()
  {
    if (!this.canInteractable)
      return;
    this.saveGameUIFlag = true;
    this.MainMenuCanvas.SetActive(false);
    this.LoadSingleSlotCanvas.SetActive(true);
    this.LoadMultiSlotCanvas.SetActive(false);
  }

  /// <summary>
  /// Marks the tutorial complete before saving, so the save already includes that state. The save
  /// runs immediately, while slot metadata, the popup and the toast wait 3 s for SaveFinished.
  /// savingGameUIFlag blocks menu input in the meantime.
  /// </summary>
  public void SaveGameSuccessUI(int slotId)
  {
    if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
      MainSystemController.MainController.questController.TutorialCompletedBeforeSave();
    this.savingGameUIFlag = true;
    this.LoadSingleSavingPop.SetActive(true);
    this._slotId = slotId;
    MainSystemController.MainController.saveSystem.SaveGame(slotId.ToString(), MainSystemController.MainController.cafeController);
    this.Invoke("SaveFinished", 3f);
  }

  /// <summary>
  /// A slot loads only if RequestSave has marked "slot_N" as 1. isGameLoading blocks repeat clicks
  /// until the menu scene starts again. The slot number is stored as a string under
  /// "currentSaveSlot" before the loading stage starts.
  /// </summary>
  public void LoadGameSuccessUI(int slotId)
  {
    if (PlayerPrefs.GetInt("slot_" + slotId) != 1 || this.isGameLoading)
      return;
    this.isGameLoading = true;
    this.loadingGameUIFlag = true;
    PlayerPrefs.SetString("currentSaveSlot", slotId.ToString());
    this.LoadSingleSlotCanvas.SetActive(false);
    this.moveToLoadingStage();
  }

  /// <summary>
  /// Records slot metadata under keys built from the slot id. For slot 2, the keys are "slot_2",
  /// "slot_saveName_2", "slot_2slotCafeSavedName", "slotsceneName2", "slotsaveDayTime2",
  /// "slot_2_PeacefulModeToggleValue" and "slot_2_FriendlyFireModeToggleValue". The time stamp is
  /// DateTime.Now formatted in the current culture.
  /// </summary>
  public void RequestSave(string fileName, int slotId)
  {
    PlayerPrefs.SetInt("slot_" + slotId, 1);
    PlayerPrefs.SetString("slot_saveName_" + slotId, fileName);
    PlayerPrefs.SetString("slot_" + slotId.ToString() + "slotCafeSavedName", PlayerPrefs.GetString("CafeName"));
    PlayerPrefs.SetInt("slotsceneName" + slotId, SceneManager.GetActiveScene().buildIndex);
    PlayerPrefs.SetString("slotsaveDayTime" + slotId, DateTime.Now.ToString());
    PlayerPrefs.SetInt("slot_" + slotId + "_PeacefulModeToggleValue", PlayerPrefs.GetInt("_PeacefulModeToggleValue"));
    PlayerPrefs.SetInt("slot_" + slotId + "_FriendlyFireModeToggleValue", PlayerPrefs.GetInt("_FriendlyFireModeToggleValue"));
  }

  /// <summary>
  /// ScreenCapture writes the image at the end of the frame. The coroutine then yields five frames,
  /// so a caller that yields on it continues only after the file has been requested and written.
  /// </summary>
  public IEnumerator TakeScreenshot(int slotId)
  {
    ScreenCapture.CaptureScreenshot("ScreenShot_" + slotId + ".png");
    for (int i = 0; i < 5; ++i)
      yield return null;
  }

  /// <summary>
  /// Metadata is written first, so that the LoadSlotData refresh below reads the new values. The
  /// localized toast text may still be loading. If the handle is done, the result is used at once.
  /// Otherwise the message is sent from the Completed callback, which reads the captured handle.
  /// </summary>
  public void SaveFinished()
  {
    this.RequestSave(this._slotId.ToString(), this._slotId);
    this.LoadSingleSavingPop.SetActive(false);
    this.LoadMultiSavingPop.SetActive(false);
    this.SaveGameCancelUI();
    for (int index = 0; index < this.LoadSlots.Length; ++index)
      this.LoadSlots[index].GetComponent<LoadSlotIdentifier>().LoadSlotData();
    CustomEventSystem.TriggerCustomEvent("game_saved");
    AsyncOperationHandle<string> asycOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "SaveCompleted");
    if (asycOp.IsDone)
    {
      ToastMessageSystem.SendStringMessage(asycOp.Result);
    }
    else
      asycOp.Completed += (Action<AsyncOperationHandle<string>>) (o =>
      {
        ToastMessageSystem.SendStringMessage(asycOp.Result);
      });
    this.savingGameUIFlag = false;
    MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().CloseSleepSave();
  }

  /// <summary>
  /// Also restores the sleep-save panel and lets the in-game menu controller refresh through
  /// SaveUpdate. Because of the canInteractable guard, calling it during a fade does nothing, and
  /// the slot canvases stay open.
  /// </summary>
  public void SaveGameCancelUI()
  {
    if (!this.canInteractable)
      return;
    this.LoadSingleSlotCanvas.SetActive(false);
    this.LoadMultiSlotCanvas.SetActive(false);
    this.LoadSingleSavingPop.SetActive(false);
    this.LoadMultiSavingPop.SetActive(false);
    this.MainMenuCanvas.SetActive(true);
    MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().sleepSavePanel.gameObject.SetActive(true);
    MainSystemController.MainController._gameUIController.menuController.SaveUpdate();
    this.saveGameUIFlag = false;
  }

  /// <summary>
  /// Each options sub-page pushes its Back handler's name, so Escape returns to the options canvas
  /// before the options canvas itself is closed.
  /// </summary>
  public void GamePlayOptions()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.OptionsCanvas, this.GameplayCanvas);
    this._PauseMenuStack.Add("BackMenu_FromGamePlayOptions");
  }

  public void ControllerOptions()
  {
    if (this.canInteractable)
    {
      this.Fader(this.OptionsCanvas, this.ControllerCanvas);
      this._PauseMenuStack.Add("BackMenu_FromGameControllerOptions");
    }
  }

  public void GraphicsOptions()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.OptionsCanvas, this.GraphicsCanvas);
    this._PauseMenuStack.Add("BackMenu_FromGraphicsOptions");
  }

  /// <summary>
  /// FaderNum2 swaps the two models after faderTime without touching the fader image or the input
  /// lock. The pref must be written before StartCharacterSelect, which reads it to choose the male
  /// or female system.
  /// </summary>
  public void SelectMaleCharacter()
  {
    if (!this.canInteractable)
      return;
    this.StartCoroutine(this.FaderNum2(this.CustomizationPlayerFemale, this.CustomizationPlayerMale));
    PlayerPrefs.SetInt("characterGenderType", 0);
    this.playButtonClickSound();
    this.StartCharacterSelect();
  }

  public void SelectFemaleCharacter()
  {
    if (!this.canInteractable)
      return;
    this.StartCoroutine(this.FaderNum2(this.CustomizationPlayerMale, this.CustomizationPlayerFemale));
    PlayerPrefs.SetInt("characterGenderType", 1);
    this.playButtonClickSound();
    this.StartCharacterSelect();
  }

  public void Quit()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.AreYouSureQuitMenu);
    this._PauseMenuStack.Add("QuitNo");
  }

  /// <summary>
  /// The fade back runs only if input is unlocked, but the stack entry is popped either way, so
  /// that a back press made during a fade does not leave a stale entry behind.
  /// </summary>
  public void QuitNo()
  {
    if (this.canInteractable)
      this.Fader(this.AreYouSureQuitMenu, this.MainMenuCanvas);
    if (!this._PauseMenuStack.Contains("QuitNo"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void QuitYes() => Application.Quit();

  public void ReturnToMenu()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MainMenuCanvas, this.AreYouSureReturnMenuMenu);
    this._PauseMenuStack.Add("ReturnNo");
  }

  public void ReturnNo()
  {
    if (this.canInteractable)
      this.Fader(this.AreYouSureReturnMenuMenu, this.MainMenuCanvas);
    if (!this._PauseMenuStack.Contains("ReturnNo"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  /// <summary>
  /// Sets "isComingFromInGame" before leaving. The menu's Start reads that flag and clears it.
  /// </summary>
  public void ReturnYes()
  {
    PlayerPrefs.SetInt("isComingFromInGame", 1);
    PhotonNetwork.Disconnect();
    SceneManager.LoadScene(0);
  }

  /// <summary>
  /// Photon calls this after the local client leaves a room. It sends the client back to scene 0.
  /// </summary>
  public override void OnLeftRoom() => Application.LoadLevel(0);

  public void BackMenu_FromSinglePlayerCanvas()
  {
    if (this.canInteractable)
      this.Fader(this.SinglePlayerCanvas, this.MainMenuCanvas);
    if (!this._PauseMenuStack.Contains("BackMenu_FromSinglePlayerCanvas"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void BackMenu_FromMultiPlayerCanvas()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiPlayerCanvas, this.MainMenuCanvas);
  }

  public void BackMenu_FromCreateGameSinglePlayerCanvas()
  {
    if (this.canInteractable)
      this.Fader(this.OfflineCreateRoomCanvas, this.SinglePlayerCanvas);
    if (!this._PauseMenuStack.Contains("BackMenu_FromCreateGameSinglePlayerCanvas"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void BackMenu_FromCreateGameMultiPlayerCanvas()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiCreateGameCanvas, this.PrepareCreateRoomCanvas);
  }

  public void BackMenu_FromJoinGameMultiPlayerCanvas()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiJoinGameCanvas, this.MultiPlayerCanvas);
  }

  public void BackMenu_FromLeaveInsideRoomCanvas()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiInsideRoomCanvas, this.MultiPlayerCanvas);
  }

  public void BackMenu_FromCustomizationCharacter()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.CharacterSelectCanvas, this.MainMenuCanvas);
  }

  public void BackMenu_FromMaleSettingsCharacter()
  {
    if (!this.canInteractable)
      return;
    this.CustomizationSystemMale.GetComponent<CanvasGroup>().DOFade(0.0f, this.faderTime).SetUpdate<Tweener>(true);
    this.Fader(this.CustomizationSystemMale, this.CharacterSelectCanvas);
    this.ObjectSwitcher(this.WholeUI, true, true);
    this.CustomizationPlayerMale.GetComponent<CharacterCustomization>().LoadFromFile("");
    this.CustomizationSystemMale.GetComponent<UIControllerDEMO>().CustomizerSystemDataUpdater();
  }

  public void BackMenu_FromFemaleSettingsCharacter()
  {
    if (!this.canInteractable)
      return;
    this.CustomizationSystemFemale.GetComponent<CanvasGroup>().DOFade(0.0f, this.faderTime).SetUpdate<Tweener>(true);
    this.Fader(this.CustomizationSystemFemale, this.CharacterSelectCanvas);
    this.ObjectSwitcher(this.WholeUI, true, true);
    this.CustomizationPlayerFemale.GetComponent<CharacterCustomization>().LoadFromFile("");
    this.CustomizationSystemFemale.GetComponent<UIControllerDEMO>().CustomizerSystemDataUpdater();
  }

  /// <summary>
  /// Unlike its siblings, this handler pops the stack only inside the interactable check, so a back
  /// press made during a fade leaves "BackMenu_FromOptions" on the stack.
  /// </summary>
  public void BackMenu_FromOptions()
  {
    if (this.canInteractable)
    {
      this.Fader(this.OptionsCanvas, this.MainMenuCanvas);
      if (!this._PauseMenuStack.Contains("BackMenu_FromOptions"))
        return;
      this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
    }
  }

  public void BackMenu_FromTutorials()
  {
    if (this.canInteractable)
      this.Fader(this.TutorialsCanvas, this.MainMenuCanvas);
    if (!this._PauseMenuStack.Contains("BackMenu_FromTutorials"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void BackMenu_FromGamePlayOptions()
  {
    if (this.canInteractable)
      this.Fader(this.GameplayCanvas, this.OptionsCanvas);
    if (!this._PauseMenuStack.Contains("BackMenu_FromGamePlayOptions"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void BackMenu_FromGameControllerOptions()
  {
    if (this.canInteractable)
      this.Fader(this.ControllerCanvas, this.OptionsCanvas);
    if (this._PauseMenuStack.Contains("BackMenu_FromGameControllerOptions"))
      this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  public void BackMenu_FromJoinRandomGame()
  {
    if (!this.canInteractable)
      return;
    this.Fader(this.MultiRandomJoinGameCanvas, this.MultiInsideRoomCanvas);
  }

  public void BackMenu_FromGraphicsOptions()
  {
    if (this.canInteractable)
      this.Fader(this.GraphicsCanvas, this.OptionsCanvas);
    if (!this._PauseMenuStack.Contains("BackMenu_FromGraphicsOptions"))
      return;
    this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
  }

  /// <summary>
  /// With isJustFade true, the screen only dims and clears, with no click sound and no canvas swap,
  /// and the canvas arguments are ignored. Any call while a transition is running is dropped by the
  /// guard, including calls made by other handlers.
  /// </summary>
  public void Fader(GameObject closingCanvas, GameObject enablingCanvas, bool isJustFade = false)
  {
    if (!this.canInteractable)
      return;
    if (!isJustFade)
    {
      if (SceneManager.GetActiveScene().buildIndex == 0)
        this.playButtonClickSound();
      else if (SceneManager.GetActiveScene().buildIndex != 0)
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
    }
    this.StartCoroutine(this.FaderNum(closingCanvas, enablingCanvas, isJustFade));
  }

  public void ObjectSwitcher(
    GameObject closingObject,
    bool _status,
    bool isInstant = false)
  {
    this.StartCoroutine(this.ObjectSwitcherNum(closingObject, _status, isInstant));
  }

  /// <summary>
  /// Waits two fades by default, or one fade when isInstant is true, before setting the object's
  /// active state. The trailing 0.1 s wait ends the coroutine and has no effect on callers, since
  /// ObjectSwitcher does not wait for it.
  /// </summary>
  public IEnumerator ObjectSwitcherNum(
    GameObject closingObject,
    bool _status,
    bool isInstant = false)
  {
    if (!isInstant)
      yield return new WaitForSecondsRealtime(this.faderTime * 2f);
    else if (isInstant)
      yield return new WaitForSecondsRealtime(this.faderTime);
    closingObject.SetActive(_status);
    yield return new WaitForSecondsRealtime(0.1f);
  }

  /// <summary>
  /// Deactivation comes first, so passing the same object for both arguments leaves it active.
  /// </summary>
  public void CanvasSwitcher(GameObject closingCanvas, GameObject enablingCanvas)
  {
    closingCanvas.SetActive(false);
    enablingCanvas.SetActive(true);
  }

  /// <summary>
  /// The menu scene fades to fully opaque black. Gameplay scenes stop at 0.6 alpha, so the game
  /// stays faintly visible. Real-time waits and SetUpdate(true) keep the fade running while
  /// Time.timeScale is 0, which the pause menu uses. With the default 0.35, the swap happens at
  /// 0.35 s, the fade-out starts at 0.45 s, and input unlocks at 0.8 s.
  /// </summary>
  public IEnumerator FaderNum(
    GameObject closingCanvas,
    GameObject enablingCanvas,
    bool isJustFade = false)
  {
    Vector4 _opened;
    Vector4 color;
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      _opened = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
      color = new Vector4(0.0f, 0.0f, 0.0f, 1f);
    }
    else
    {
      _opened = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
      color = new Vector4(0.0f, 0.0f, 0.0f, 0.6f);
    }
    this.canInteractable = false;
    this.FaderCanvas.GetComponent<Image>().DOColor((Color) color, this.faderTime).SetUpdate<Tweener>(true);
    yield return new WaitForSecondsRealtime(this.faderTime);
    if (!isJustFade)
      this.CanvasSwitcher(closingCanvas, enablingCanvas);
    // Reloads the saved look onto the model whose customization system is being shown, while the
    // screen is still dark.
    if ((UnityEngine.Object) enablingCanvas == (UnityEngine.Object) this.CustomizationSystemMale)
      this.CustomizationPlayerMale.GetComponent<CharacterCustomization>().LoadFromFile("");
    else if ((UnityEngine.Object) enablingCanvas == (UnityEngine.Object) this.CustomizationSystemFemale)
      this.CustomizationPlayerFemale.GetComponent<CharacterCustomization>().LoadFromFile("");
    yield return new WaitForSecondsRealtime(0.1f);
    this.FaderCanvas.GetComponent<Image>().DOColor((Color) _opened, this.faderTime).SetUpdate<Tweener>(true);
    yield return new WaitForSecondsRealtime(this.faderTime);
    this.canInteractable = true;
  }

  /// <summary>
  /// Performs a delayed swap only. It does not fade and does not lock input, so it can run
  /// alongside a normal Fader transition.
  /// </summary>
  public IEnumerator FaderNum2(
    GameObject closingCanvas,
    GameObject enablingCanvas,
    bool isJustFade = false)
  {
    yield return new WaitForSecondsRealtime(this.faderTime);
    if (!isJustFade)
      this.CanvasSwitcher(closingCanvas, enablingCanvas);
  }

  /// <summary>
  /// Side 1 moves to the next map and side 0 to the previous one, wrapping at both ends. With three
  /// maps, 2 goes to 0 and 0 goes to 2. Any other side value changes nothing but still writes the
  /// pref. All three container sets are hidden first, so only the new index remains visible.
  /// </summary>
  public void MapSelect(int side)
  {
    if (side == 1)
    {
      this.playButtonClickSound();
      for (int index = 0; index < this.mapContainers.Length; ++index)
      {
        this.mapContainers[index].SetActive(false);
        this.mapContainers2[index].SetActive(false);
        this.mapContainers3[index].SetActive(false);
      }
      if (this.currentMapIndex >= this.mapContainers.Length - 1)
        this.currentMapIndex = 0;
      else
        ++this.currentMapIndex;
      this.mapContainers[this.currentMapIndex].SetActive(true);
      this.mapContainers2[this.currentMapIndex].SetActive(true);
      this.mapContainers3[this.currentMapIndex].SetActive(true);
    }
    else if (side == 0)
    {
      this.playButtonClickSound();
      for (int index = 0; index < this.mapContainers.Length; ++index)
      {
        this.mapContainers[index].SetActive(false);
        this.mapContainers2[index].SetActive(false);
        this.mapContainers3[index].SetActive(false);
      }
      if (this.currentMapIndex - 1 <= -1)
        this.currentMapIndex = this.mapContainers.Length - 1;
      else
        --this.currentMapIndex;
      this.mapContainers[this.currentMapIndex].SetActive(true);
      this.mapContainers2[this.currentMapIndex].SetActive(true);
      this.mapContainers3[this.currentMapIndex].SetActive(true);
    }
    PlayerPrefs.SetInt("currentMapIndex", this.currentMapIndex);
  }

  /// <summary>
  /// The index is not checked against the container arrays, so it must already be a valid map
  /// index.
  /// </summary>
  public void MapSet(int mapIndex)
  {
    for (int index = 0; index < this.mapContainers.Length; ++index)
    {
      this.mapContainers[index].SetActive(false);
      this.mapContainers2[index].SetActive(false);
      this.mapContainers3[index].SetActive(false);
    }
    this.mapContainers[mapIndex].SetActive(true);
    this.mapContainers2[mapIndex].SetActive(true);
    this.mapContainers3[mapIndex].SetActive(true);
    this.currentMapIndex = mapIndex;
    PlayerPrefs.SetInt("currentMapIndex", this.currentMapIndex);
  }

  /// <summary>
  /// Changes only the stored index and the visible label container, wrapping the same way MapSelect
  /// does. For example, with four containers, 3 goes to 0 on side 1. The new level takes effect
  /// only when SetQuality is called. Side values other than 0 and 1 return right after the click
  /// sound.
  /// </summary>
  public void ChangeQuality(int side)
  {
    this.playButtonClickSound();
    if (side == 1)
    {
      for (int index = 0; index < this.qualityContainers.Length; ++index)
        this.qualityContainers[index].SetActive(false);
      if (PlayerPrefs.GetInt("currentQualityIndex") >= this.qualityContainers.Length - 1)
        PlayerPrefs.SetInt("currentQualityIndex", 0);
      else
        PlayerPrefs.SetInt("currentQualityIndex", PlayerPrefs.GetInt("currentQualityIndex") + 1);
      this.qualityContainers[PlayerPrefs.GetInt("currentQualityIndex")].SetActive(true);
    }
    else
    {
      if (side != 0)
        return;
      for (int index = 0; index < this.qualityContainers.Length; ++index)
        this.qualityContainers[index].SetActive(false);
      if (PlayerPrefs.GetInt("currentQualityIndex") - 1 <= -1)
        PlayerPrefs.SetInt("currentQualityIndex", this.qualityContainers.Length - 1);
      else
        PlayerPrefs.SetInt("currentQualityIndex", PlayerPrefs.GetInt("currentQualityIndex") - 1);
      this.qualityContainers[PlayerPrefs.GetInt("currentQualityIndex")].SetActive(true);
    }
  }

  /// <summary>
  /// Applies the stored index both as the Unity quality level and as the render pipeline, so
  /// QualitySettings and QualityPipelines must have entries in the same order. It also plays the
  /// click sound, including the call made from Start.
  /// </summary>
  public void SetQuality()
  {
    this.playButtonClickSound();
    QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("currentQualityIndex"));
    QualitySettings.renderPipeline = this.QualityPipelines[PlayerPrefs.GetInt("currentQualityIndex")];
  }

  /// <summary>
  /// Has two modes. The normal mode reacts to the ESC action or the gamepad east button, but only
  /// when no transition or save is running, none of the listed popups is open, the game is not
  /// over, and at least 0.1 s has passed since a pickup entered the inventory. instantPause shows
  /// or hides the pause canvas without changing Time.timeScale.
  /// </summary>
  public void MenuUpdate(bool instantPause = false)
  {
    if (!instantPause && this.canInteractable && !this.savingGameUIFlag)
    {
      if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC").WasPressedThisFrame() || Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame)
      {
        if (!MainSystemController.MainController._animationController._camFollower.gameOverMode && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen && (double) Time.time - (double) MainSystemController.MainController.pickupManager.lastObjectAddedInventoryTime >= 0.10000000149011612)
        {
          // Escape first closes the save-slot picker. With an empty stack it toggles the pause
          // menu and refreshes the keybinding hints for the current device. Otherwise it goes back
          // one level by calling the stacked handler.
          if (this.saveGameUIFlag)
          {
            this.SaveGameCancelUI();
            this.saveGameUIFlag = false;
          }
          else if (this._PauseMenuStack.Count == 0)
          {
            this.ContiuneGames();
            MainSystemController.MainController._gameUIController._OverlayController.KeybindingsUIUpdate(PlayerPrefs.GetString("currentControlDevice"));
          }
          else if (this._PauseMenuStack.Count >= 1)
          {
            // Invoke only schedules the named method, so the RemoveAt below pops the entry first.
            // The handler's own Contains check then fails, and no second entry is removed.
            this.Invoke(this._PauseMenuStack[this._PauseMenuStack.Count - 1], 0.0f);
            this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
          }
        }
      }
    }
    // Requires 0.25 s since menuEscInputTime. It flips inGamePauseMenuOpenStatement and, to match,
    // locks or unlocks the camera and player movement. Unlike ContiuneGames, it leaves
    // Time.timeScale as it is.
    if (instantPause && !this.savingGameUIFlag && ((double) Time.time - (double) this.menuEscInputTime >= 0.25 && !MainSystemController.MainController._animationController._camFollower.gameOverMode))
    {
      if (MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
      {
        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
        this.T.Kill();
        this.T2.Kill();
        this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
        this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
        this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement = false;
      }
      else if (!MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
      {
        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);
        this.T.Kill();
        this.T2.Kill();
        this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
        this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
        this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement = true;
      }
    }
  }

  /// <summary>
  /// Shows or hides the root canvas for the save flow. It does not touch the pause flag, the camera
  /// lock or the time scale.
  /// </summary>
  public void SaveUpdate(bool isOpening = false)
  {
    if (isOpening)
    {
      this.T.Kill();
      this.T2.Kill();
      this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
      this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
      this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    else
    {
      this.T.Kill();
      this.T2.Kill();
      this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
      this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
      this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
  }

  /// <summary>
  /// Per-frame upkeep. In order, it removes null stack entries, handles back input for the current
  /// device, retunes the canvas scalers, previews the cafe name, manages the save reminder, applies
  /// audio, VSync and frame-cap settings, gates the multiplayer buttons and ready buttons, and
  /// moves the menu camera.
  /// </summary>
  private void Update()
  {
    if (SceneManager.GetActiveScene().buildIndex != 0 && !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
    {
      // The loop walks backward so that RemoveAt does not shift elements that have not yet been
      // checked.
      for (int index = this._PauseMenuStack.Count - 1; index > -1; --index)
      {
        if (this._PauseMenuStack[index] == null)
          this._PauseMenuStack.RemoveAt(index);
      }
    }
    if (PlayerPrefs.GetString("currentControlDevice") == "Gamepad")
    {
      if (SceneManager.GetActiveScene().buildIndex != 0)
      {
        // In gameplay, gamepad back is forwarded to the menu controller's normal MenuUpdate. This
        // happens only while the pause menu is open and the rebind overlay is not active.
        if (MainSystemController.MainController._gameUIController.menuController._PauseMenuStack.Count >= 0 && MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && (UnityEngine.Object) this.rebindOverrideOverlayObject != (UnityEngine.Object) null && !this.rebindOverrideOverlayObject.activeInHierarchy && Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame)
          MainSystemController.MainController._gameUIController.menuController.MenuUpdate();
      }
      else if (SceneManager.GetActiveScene().buildIndex == 0 && this.canInteractable && (this._PauseMenuStack.Count >= 1 && (UnityEngine.Object) this.rebindOverrideOverlayObject != (UnityEngine.Object) null) && (!this.rebindOverrideOverlayObject.activeInHierarchy && Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame))
      {
        // Handles back navigation in the menu scene, using the same scheduled-invoke-then-pop
        // order as MenuUpdate.
        this.Invoke(this._PauseMenuStack[this._PauseMenuStack.Count - 1], 0.0f);
        this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
      }
    }
    else if ((PlayerPrefs.GetString("currentControlDevice") == "Keyboard&Mouse" && SceneManager.GetActiveScene().buildIndex == 0 && (this.canInteractable && this._PauseMenuStack.Count >= 1) && ((UnityEngine.Object) this.rebindOverrideOverlayObject != (UnityEngine.Object) null && !this.rebindOverrideOverlayObject.activeInHierarchy) && Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame))
    {
      this.Invoke(this._PauseMenuStack[this._PauseMenuStack.Count - 1], 0.0f);
      this._PauseMenuStack.RemoveAt(this._PauseMenuStack.Count - 1);
    }
    // matchWidthOrHeight blends between matching the reference width (0) and the reference height
    // (1). Different blends are used when the screen is wider than 4000 pixels. Scene 1 adjusts
    // all four scalers, but only when every one of them is assigned.
    if ((UnityEngine.Object) this.canvasScaler != (UnityEngine.Object) null && SceneManager.GetActiveScene().buildIndex == 0)
    {
      if (Screen.width > 4000)
        this.canvasScaler.matchWidthOrHeight = 0.4f;
      else
        this.canvasScaler.matchWidthOrHeight = 0.425f;
    }
    else if ((UnityEngine.Object) this.canvasScaler != (UnityEngine.Object) null && (UnityEngine.Object) this.staticCanvasScaler != (UnityEngine.Object) null && (UnityEngine.Object) this.cafeCanvasScaler != (UnityEngine.Object) null && ((UnityEngine.Object) this.inventoryCanvasScaler != (UnityEngine.Object) null && SceneManager.GetActiveScene().buildIndex == 1))
    {
      if (Screen.width > 4000)
        this.canvasScaler.matchWidthOrHeight = 0.4f;
      else
        this.canvasScaler.matchWidthOrHeight = 0.525f;
      if (Screen.width > 4000)
        this.staticCanvasScaler.matchWidthOrHeight = 0.775f;
      else
        this.staticCanvasScaler.matchWidthOrHeight = 0.575f;
      if (Screen.width > 4000)
        this.cafeCanvasScaler.matchWidthOrHeight = 0.775f;
      else
        this.cafeCanvasScaler.matchWidthOrHeight = 0.5f;
      if (Screen.width > 4000)
        this.inventoryCanvasScaler.matchWidthOrHeight = 0.7f;
      else
        this.inventoryCanvasScaler.matchWidthOrHeight = 0.5f;
    }
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      // While the name field has focus, the label mirrors the text being typed. Otherwise it shows
      // the stored name, or a fixed default when none is stored.
      if (PlayerPrefs.GetString("CafeName") == "")
      {
        if (!this.CafeNameInputField.isFocused)
          this.cafeNameText.text = "Barista Sim Cafe";
        else
          this.cafeNameText.text = this.CafeNameInputField.text;
      }
      else if (!this.CafeNameInputField.isFocused)
        this.cafeNameText.text = PlayerPrefs.GetString("CafeName");
      else
        this.cafeNameText.text = this.CafeNameInputField.text;
    }
    if (SceneManager.GetActiveScene().buildIndex != 0)
    {
      // Once the tutorial is done, the reminder appears when more than 30 s have passed since the
      // last save and hides otherwise. It also stays hidden before the tutorial is finished.
      // SetActive is called only when the state actually changes.
      if (MainSystemController.MainController.cafeController.isTutorialCompleted)
      {
        if ((double) Time.time - (double) MainSystemController.MainController.saveSystem.lastSavedTime > 30.0)
        {
          if (!MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.activeInHierarchy)
            MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.SetActive(true);
        }
        else if (MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.activeInHierarchy)
          MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.SetActive(false);
      }
      else if (MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.activeInHierarchy)
        MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame.SetActive(false);
    }
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      // AudioListener.volume scales all audio output. Reapplying both values every frame lets the
      // menu's sliders take effect at once through PlayerPrefs.
      AudioListener.volume = PlayerPrefs.GetFloat("_SoundsValue");
      this.MenuMusicSource.volume = PlayerPrefs.GetFloat("_MusicValue");
      // The slider object's active state doubles as a record of the last applied mode, so
      // vSyncCount is written only when the toggle changes, while the label is refreshed every
      // frame.
      if (PlayerPrefs.GetInt("_VSYNCModeToggleValue") == 1)
      {
        if (!this.FPSCapVSYNCSlider.activeInHierarchy)
        {
          this.FPSCapVSYNCSlider.SetActive(true);
          QualitySettings.vSyncCount = 1;
        }
        this.FPSCapText.text = "(VSYNC)";
      }
      else
      {
        if (this.FPSCapVSYNCSlider.activeInHierarchy)
        {
          this.FPSCapVSYNCSlider.SetActive(false);
          QualitySettings.vSyncCount = 0;
        }
        this.FPSCapText.text = "(" + PlayerPrefs.GetFloat("_FPSCapValue").ToString() + ")";
      }
      this.FOVSliderText.text = "(" + PlayerPrefs.GetFloat("_FOVSliderValue").ToString() + ")";
      if (PhotonNetwork.NetworkClientState == Photon.Realtime.ClientState.ConnectedToMasterServer)
      {
        for (int index = 0; index < this.MultiplayerMenuButtonsRequiredConnection.Length; ++index)
          this.MultiplayerMenuButtonsRequiredConnection[index].GetComponent<UnityEngine.UI.Button>().interactable = true;
      }
      else if (PhotonNetwork.NetworkClientState != Photon.Realtime.ClientState.ConnectedToMasterServer)
      {
        for (int index = 0; index < this.MultiplayerMenuButtonsRequiredConnection.Length; ++index)
          this.MultiplayerMenuButtonsRequiredConnection[index].GetComponent<UnityEngine.UI.Button>().interactable = false;
      }
    }
    else if (SceneManager.GetActiveScene().buildIndex != 0)
    {
      if (PlayerPrefs.GetInt("_VSYNCModeToggleValue") == 1)
      {
        if (!this.FPSCapVSYNCSlider.activeInHierarchy)
        {
          this.FPSCapVSYNCSlider.SetActive(true);
          QualitySettings.vSyncCount = 1;
        }
        this.FPSCapText.text = "(VSYNC)";
      }
      else
      {
        if (this.FPSCapVSYNCSlider.activeInHierarchy)
        {
          this.FPSCapVSYNCSlider.SetActive(false);
          QualitySettings.vSyncCount = 0;
        }
        this.FPSCapText.text = "(" + PlayerPrefs.GetFloat("_FPSCapValue").ToString() + ")";
      }
      this.FOVSliderText.text = "(" + PlayerPrefs.GetFloat("_FOVSliderValue").ToString() + ")";
    }
    // The cap applies only with VSync off, and the float pref is truncated to an int, so 59.9
    // becomes 59. The comparison avoids rewriting an unchanged value each frame.
    if (PlayerPrefs.GetInt("_VSYNCModeToggleValue") == 0 && Application.targetFrameRate != (int) PlayerPrefs.GetFloat("_FPSCapValue"))
      Application.targetFrameRate = (int) PlayerPrefs.GetFloat("_FPSCapValue");
    if (SceneManager.GetActiveScene().buildIndex == 0)
    {
      // The menu's start button mirrors whether StartGamePhotonButton is active, switching between
      // the ready and not-ready localized texts.
      if (this.StartGamePhotonButton.activeInHierarchy)
      {
        if (!this.StartGameMenuButton.GetComponent<UnityEngine.UI.Button>().interactable)
          this.StartGameMenuButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
        this.StartGameMenuButtonText.transform.parent.gameObject.SetActive(true);
        this.StartGameMenuButtonText.text = this._LocalizationManager._Game_Start_Ready_Text.GetLocalizedString().Result;
      }
      else if (!this.StartGamePhotonButton.activeInHierarchy)
      {
        if (this.StartGameMenuButton.GetComponent<UnityEngine.UI.Button>().interactable)
          this.StartGameMenuButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        this.StartGameMenuButtonText.transform.parent.gameObject.SetActive(false);
        this.StartGameMenuButtonText.text = this._LocalizationManager._Game_Start_NotReady_Text.GetLocalizedString().Result;
      }
      // Only the master client gets the all-set button enabled while the backpack-loading canvas
      // is shown. On other clients its state is left unchanged while that canvas is open.
      if (this.MultiBackpackLoadingGameCanvas.activeInHierarchy)
      {
        if (PhotonNetwork.IsMasterClient)
        {
          if (!this.StartGameMenuButtonAllSetAndReady.GetComponent<UnityEngine.UI.Button>().interactable)
            this.StartGameMenuButtonAllSetAndReady.GetComponent<UnityEngine.UI.Button>().interactable = true;
          this.StartGameMenuButtonAllSetAndReadyText.transform.parent.gameObject.SetActive(true);
          this.StartGameMenuButtonAllSetAndReadyText.text = this._LocalizationManager._Game_Start_Ready_Text.GetLocalizedString().Result;
        }
      }
      else if (!this.MultiBackpackLoadingGameCanvas.activeInHierarchy)
      {
        if (this.StartGameMenuButtonAllSetAndReady.GetComponent<UnityEngine.UI.Button>().interactable)
          this.StartGameMenuButtonAllSetAndReady.GetComponent<UnityEngine.UI.Button>().interactable = false;
        this.StartGameMenuButtonAllSetAndReadyText.transform.parent.gameObject.SetActive(false);
        this.StartGameMenuButtonAllSetAndReadyText.text = this._LocalizationManager._Game_Start_NotReady_Text.GetLocalizedString().Result;
      }
      // Multiplayer mode hides only the offline ready button, leaving the online button's
      // visibility to other code. Single-player mode shows the offline button and hides the online
      // one.
      if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 0 && PlayerPrefs.GetInt("isPlayModeMultiplayer") == 1)
        this.StartGameReadyButtonOffline.SetActive(false);
      else if (PlayerPrefs.GetInt("isPlayModeSinglePlayer") == 1 && PlayerPrefs.GetInt("isPlayModeMultiplayer") == 0)
      {
        this.StartGameReadyButtonOffline.SetActive(true);
        this.StartGameReadyButtonOnline.SetActive(false);
      }
      // While the cafe name field has focus, the main camera moves toward a naming view. Lerp with
      // Time.deltaTime × 3 covers a fixed share of the remaining distance each frame. A short
      // DORotate is issued every frame, and the camera's idle DOTweenAnimation is paused. The main
      // camera must carry a DOTweenAnimation whose tween already exists.
      if (this.CafeNameInputField.isFocused)
      {
        if (Screen.width > 4000)
        {
          Camera.main.gameObject.transform.position = Vector3.Lerp(Camera.main.gameObject.transform.position, new Vector3(8.76f, 0.42f, 8.66f), Time.deltaTime * 3f);
          Camera.main.gameObject.transform.DORotate(new Vector3(-14.47f, 198.342f, 0.0f), 40f * Time.deltaTime).SetEase<Tweener>(Ease.Linear);
          if (Camera.main.gameObject.GetComponent<DOTweenAnimation>().tween.IsPlaying())
            Camera.main.gameObject.GetComponent<DOTweenAnimation>().DOPause();
        }
        else
        {
          Camera.main.gameObject.transform.position = Vector3.Lerp(Camera.main.gameObject.transform.position, new Vector3(4.7f, 0.79f, 8.66f), Time.deltaTime * 3f);
          Camera.main.gameObject.transform.DORotate(new Vector3(-14.47f, 198.342f, 0.0f), 40f * Time.deltaTime).SetEase<Tweener>(Ease.Linear);
          if (Camera.main.gameObject.GetComponent<DOTweenAnimation>().tween.IsPlaying())
            Camera.main.gameObject.GetComponent<DOTweenAnimation>().DOPause();
        }
      }
      else
      {
        // Without focus, the camera eases back to the default menu view, and the idle animation
        // resumes if it is not already playing.
        Camera.main.gameObject.transform.position = Vector3.Lerp(Camera.main.gameObject.transform.position, new Vector3(-2.74f, 1.24f, 11.73f), Time.deltaTime * 3f);
        Camera.main.gameObject.transform.DORotate(new Vector3(-14.47f, 164.496f, 0.0f), 40f * Time.deltaTime).SetEase<Tweener>(Ease.Linear);
        if (!Camera.main.gameObject.GetComponent<DOTweenAnimation>().tween.IsPlaying())
          Camera.main.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
      }
    }
  }

  /// <summary>
  /// Toggles the in-game pause menu. It does nothing in the menu scene, or when marker mode, the
  /// radial menu, any listed popup or a held item is active, or when the gamepad Interaction action
  /// is held while the menu is closed. Opening sets Time.timeScale to 0. The canvas fades use
  /// SetUpdate(true), so they still run at that time scale.
  /// </summary>
  public void ContiuneGames()
  {
    if (SceneManager.GetActiveScene().buildIndex != 0)
    {
      if (MainSystemController.MainController._gameUIController.inputDeviceChangeHandler.currentControlDevice == InputDeviceChangeHandler.ControlDeviceType.Gamepad && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed() && !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement || MainSystemController.MainController.utilityController._isMarkerModeActive || (MainSystemController.MainController.utilityController._isMarkerModeActive || MainSystemController.MainController.utilityController._isRadialMenuActive) || (MainSystemController.MainController.utilityController.isInventoryOpen || MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen || (MainSystemController.MainController.utilityController.isAchievementsPopupOpen || MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen) || (MainSystemController.MainController.utilityController.isSleepSavePopupOpen || MainSystemController.MainController.utilityController.isShelfPopupOpen || (UnityEngine.Object) MainSystemController.MainController.pickupManager.pickedItem != (UnityEngine.Object) null)))
        return;
      if (MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
      {
        Time.timeScale = this.defaultTimeScale;
        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
        this.T.Kill();
        this.T2.Kill();
        this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
        this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
        this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement = false;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
      }
      else
      {
        if (MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement)
          return;
        Time.timeScale = 0.0f;
        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);
        this.T.Kill();
        this.T2.Kill();
        this.T = this.RootCanvas.GetComponent<CanvasGroup>().DOFade(1f, this.TweenTime).SetUpdate<Tweener>(true);
        this.T2 = this.StaticCanvas.GetComponent<CanvasGroup>().DOFade(0.0f, this.TweenTime).SetUpdate<Tweener>(true);
        this.RootCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement = true;
        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ClickButton", 1f);
      }
    }
  }

  /// <summary>
  /// Screen.resolutions can list the same size once per refresh rate. The Contains check keeps one
  /// entry per width/height pair.
  /// </summary>
  private void RetrieveAllResolutions()
  {
    for (int index = 0; index < Screen.resolutions.Length; ++index)
    {
      Vector2 vector2 = new Vector2(Screen.resolutions[index].width, Screen.resolutions[index].height);
      if (!this.AllResolutions.Contains(vector2))
        this.AllResolutions.Add(vector2);
    }
  }

  /// <summary>
  /// Without a stored value, it falls back to the current screen resolution. It always applies the
  /// result in fullscreen mode and updates the label.
  /// </summary>
  public void GetSetResolution()
  {
    this.width = PlayerPrefs.GetInt("BaristaSim_Reso_Width", Screen.currentResolution.width);
    this.height = PlayerPrefs.GetInt("BaristaSim_Reso_Height", Screen.currentResolution.height);
    Screen.SetResolution(this.width, this.height, true);
    this.ResolutionValue.text = this.width.ToString() + " X " + this.height.ToString();
  }

  /// <summary>
  /// Finds the pending size in AllResolutions and moves to the next entry, wrapping to the first.
  /// For example, with [1280×720, 1920×1080] and the pending size 1920×1080, the result is
  /// 1280×720. A size that is not in the list stays unchanged. Nothing is applied until
  /// SetResolution.
  /// </summary>
  public void ChangeResolution()
  {
    int x = this.width;
    int y = this.height;
    for (int index = 0; index < this.AllResolutions.Count; ++index)
    {
      if ((double) this.AllResolutions[index].x == (double) x && (double) this.AllResolutions[index].y == (double) y)
      {
        if (index + 1 < this.AllResolutions.Count)
        {
          x = (int) this.AllResolutions[index + 1].x;
          y = (int) this.AllResolutions[index + 1].y;
          break;
        }
        x = (int) this.AllResolutions[0].x;
        y = (int) this.AllResolutions[0].y;
        break;
      }
    }
    this.ResolutionValue.text = x.ToString() + " X " + y.ToString();
    this.width = x;
    this.height = y;
  }

  public void SetResolution()
  {
    Screen.SetResolution(this.width, this.height, true);
    PlayerPrefs.SetInt("BaristaSim_Reso_Width", this.width);
    PlayerPrefs.SetInt("BaristaSim_Reso_Height", this.height);
  }

  /// <summary>
  /// Maps a button name to a tutorial id. An unrecognized name does nothing. Each branch closes the
  /// tutorials canvas and then calls ContiuneGames, which toggles the pause menu, so the game
  /// unpauses when the menu was open.
  /// </summary>
  public void OpenTutorial(string _TutName)
  {
    if (_TutName == "Basics Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("how_to_play");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Grinder Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("grinder_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Espresso Machine Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("espressomachines_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Filter Coffee Machine Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("filtercoffeemachines_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Milk Frother Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("milkfrother_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Kettle Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("kettle_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Ice Makers Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("icemaker_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Syrups Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("syrups_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Shakers Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("shaker_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Blenders Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("blender_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "KnockBox Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("knockbox_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Fill Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("fill_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else if (_TutName == "Utility Button")
    {
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("utility_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
    else
    {
      if (!(_TutName == "NameWrite Button"))
        return;
      MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("namewrite_tutorial");
      this.BackMenu_FromTutorials();
      this.ContiuneGames();
    }
  }
}
