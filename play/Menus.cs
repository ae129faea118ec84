// The menu screens as the scene files hold them: options and settings (main menu and pause menu),
// character choice, the online lobby, and the in-game pause menu with its questions.
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static class Menus
    {
        // Scene 0: the main menu's options, character choice and lobby screens.
        public static void BuildMain(MainMenuController_H menu, Transform main, Transform ui)
        {
            MenuScene.Button(main, "OptionsButton", "Options", menu.Options);
            MenuScene.Button(main, "CharacterSelectButton", "Character", menu.CharacterSelect);
            Options(menu, ui, menu.BackMenu_FromOptions);

            Transform select = MenuScene.Page(menu, "CharacterSelectCanvas", ui);
            MenuScene.Button(select, "MaleButton", "Male", menu.SelectMaleCharacter);
            MenuScene.Button(select, "FemaleButton", "Female", menu.SelectFemaleCharacter);
            MenuScene.Button(select, "BackButton", "Back", menu.BackMenu_FromCustomizationCharacter);
            MenuScene.Button(menu.CustomizationSystemMale.transform, "BackButton", "Back", menu.BackMenu_FromMaleSettingsCharacter);
            MenuScene.Button(menu.CustomizationSystemFemale.transform, "BackButton", "Back", menu.BackMenu_FromFemaleSettingsCharacter);

            // Both preview models stand on one turntable, which turns when dragged; the face panels stay closed.
            GameObject turntable = SceneKit.New("MenuCharacters");
            menu.CustomizationPlayerMale.transform.SetParent(turntable.transform, false);
            menu.CustomizationPlayerFemale.transform.SetParent(turntable.transform, false);
            UI_Characters_Rotater rotater = SceneKit.Add<UI_Characters_Rotater>("UI_Char1_Rotater", menu.RootCanvas.transform);
            rotater.gameObject.AddComponent<BoxCollider>();
            rotater.Player_1 = turntable;
            rotater.MaleControllerDEMO = menu.CustomizationSystemMale.GetComponent<UIControllerDEMO>();
            rotater.FemaleControllerDEMO = menu.CustomizationSystemFemale.GetComponent<UIControllerDEMO>();
            rotater.MaleControllerDEMO.FaceEditPanel = SceneKit.New("FaceEditPanel", rotater.MaleControllerDEMO.transform, false).transform;
            rotater.FemaleControllerDEMO.FaceEditPanel = SceneKit.New("FaceEditPanel", rotater.FemaleControllerDEMO.transform, false).transform;

            // The lobby: its network scripts sign in and connect; the create screen names the room.
            SceneKit.Add<SteamScript>("SteamScript")._MainMenuControllerH = menu;
            LobbyMainPanel lobby = menu.PhotonScripts.GetComponent<LobbyMainPanel>();
            Transform online = MenuScene.Page(menu, "MultiPlayerCanvas", ui);
            MenuScene.Button(online, "HostButton", "Host", menu.MultiPlayerPrepareCreate);
            MenuScene.Button(online, "BackButton", "Back", menu.BackMenu_FromMultiPlayerCanvas);
            Transform prepare = MenuScene.Page(menu, "PrepareCreateRoomCanvas", ui);
            MenuScene.Button(prepare, "NewGameButton", "New Game", menu.MultiPlayerCreate);
            MenuScene.Button(prepare, "BackButton", "Back", menu.BackMenu_FromMultiPlayerPrepareCreate);
            Transform create = MenuScene.Page(menu, "MultiCreateGameCanvas", ui);
            menu.RoomNameInputField = SceneKit.Add<InputField>("RoomNameInputField", create);
            MenuScene.Button(create, "CreateRoomButton", "Create", lobby.OnCreateRoomButtonClicked);
            MenuScene.Button(create, "BackButton", "Back", menu.BackMenu_FromCreateGameMultiPlayerCanvas);
            Transform room = menu.MultiInsideRoomCanvas.transform;
            menu.ServerGameNameText = SceneKit.Add<Text>("ServerGameNameText", room);
            menu.ServerGameNameText.gameObject.AddComponent<Reshown>();
            lobby.PlayerListText = SceneKit.Add<Text>("PlayerListText", room);
            lobby.PlayerListText.gameObject.AddComponent<Reshown>();
            UnityEventTools.AddPersistentListener(menu.StartGameMenuButton.GetComponent<Button>().onClick, menu.MultiPlayerBackpackLoadStage);
            UnityEventTools.AddPersistentListener(menu.StartGameMenuButtonAllSetAndReady.GetComponent<Button>().onClick, menu.moveToBackpackStage);
            MenuScene.Button(menu.MultiBackpackLoadingGameCanvas.transform, "InviteButton", "Invite", menu.InviteSteamFriends);
        }

        // Scene 1: the pause menu inside the menu controller's root canvas.
        public static void BuildPause(MainMenuController_H menu)
        {
            Transform ui = menu.RootCanvas.transform;
            menu.RootCanvas.AddComponent<ShownWhenFadedIn>();
            Transform pause = MenuScene.Page(menu, "MainMenuCanvas", ui, true);
            MenuScene.Button(pause, "ContinueButton", "Continue", menu.ContiuneGames);
            MenuScene.Button(pause, "OptionsButton", "Options", menu.Options);
            MenuScene.Button(pause, "MainMenuButton", "Main Menu", menu.ReturnToMenu);
            MenuScene.Button(pause, "TutorialsButton", "Tutorials", menu.Tutorials);
            MenuScene.Button(pause, "QuitButton", "Quit", menu.Quit);
            Transform back = MenuScene.Page(menu, "AreYouSureReturnMenuMenu", ui);
            MenuScene.Button(back, "ReturnYesButton", "Yes", menu.ReturnYes);
            MenuScene.Button(back, "ReturnNoButton", "No", menu.ReturnNo);
            Transform quit = MenuScene.Page(menu, "AreYouSureQuitMenu", ui);
            MenuScene.Button(quit, "QuitYesButton", "Yes", menu.QuitYes);
            MenuScene.Button(quit, "QuitNoButton", "No", menu.QuitNo);
            Transform graphics = MenuScene.Page(menu, "GraphicsCanvas", ui);
            menu.FPSCapText = SceneKit.Add<Text>("FPSCapText", graphics);
            menu.FOVSliderText = SceneKit.Add<Text>("FOVSliderText", graphics);
            menu.ResolutionValue = SceneKit.Add<Text>("ResolutionValue", graphics);
            Options(menu, ui, menu.BackMenu_FromOptions);

            // The tutorials screen: a button per tutorial, named after its caption without spaces.
            Transform tutorials = MenuScene.Page(menu, "TutorialsCanvas", ui);
            foreach (string caption in new[] { "Basics", "Grinder", "Espresso Machine", "Filter Coffee Machine", "Milk Frother", "Kettle",
                "Ice Makers", "Syrups", "Shakers", "Blenders", "KnockBox", "Fill", "Utility", "NameWrite" })
            {
                string name = caption.Replace(" ", "") + "Button";
                UnityEventTools.AddStringPersistentListener(SceneKit.Add<Button>(name, tutorials).onClick, menu.OpenTutorial, caption + " Button");
            }
            MenuScene.Button(tutorials, "BackButton", "Back", menu.BackMenu_FromTutorials);

            // The save screen the bed's panel opens, and its popups.
            Transform save = MenuScene.Page(menu, "LoadSingleSlotCanvas", ui);
            MenuScene.Slots(menu, save);
            MenuScene.Button(save, "BackButton", "Back", menu.SaveGameCancelUI);
            MenuScene.Page(menu, "LoadSingleSavingPop", ui);
            MenuScene.Page(menu, "LoadMultiSlotCanvas", ui);
            MenuScene.Page(menu, "LoadMultiSavingPop", ui);
        }

        // The bed in the cafe and its sleep/save panel: hours to sleep, Sleep, Save, Close.
        public static void BuildSleep(GameUIController ui, Transform canvas)
        {
            PopupCanvasUIController popup = ui.GetComponent<PopupCanvasUIController>();
            Transform panel = SceneKit.New("SleepSavePanel", canvas, false).transform;
            popup.sleepSavePanel = panel.gameObject;
            SleepController sleep = ui.gameObject.AddComponent<SleepController>();
            sleep.hourText = SceneKit.Label("HourText", panel, "0").gameObject;
            MenuScene.Button(panel, "IncreaseHourButton", "+", sleep.IncreaseHour);
            MenuScene.Button(panel, "DecreaseHourButton", "-", sleep.DecreaseHour);
            MenuScene.Button(panel, "SleepButton", "Sleep", sleep.SleepFunc);
            MenuScene.Button(panel, "SaveButton", "Save", sleep.SaveFunc);
            MenuScene.Button(panel, "CloseButton", "Close", popup.CloseSleepSave);
            sleep.sleepFader = SceneKit.New("SleepFader", canvas, false);
            sleep.sleepFader.AddComponent<CanvasGroup>();
            // The sleeper snores and yawns (male, female); placeholder sounds.
            SoundSystem sounds = Object.FindObjectOfType<SoundSystem>();
            sounds.snoreSounds = new[] { AudioClip.Create("snore", 44100, 1, 44100, false) };
            sounds.yawnSounds = new[] { AudioClip.Create("yawnMale", 44100, 1, 44100, false), AudioClip.Create("yawnFemale", 44100, 1, 44100, false) };

            GameObject bed = SceneKit.New("Bed");
            bed.transform.position = new Vector3(-3.2f, 0.5f, -1.1f);
            bed.tag = "Interactable";
            bed.layer = LayerMask.NameToLayer("Interactable");
            bed.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f);
            bed.AddComponent<HighlightPlus.HighlightEffect>();
            bed.AddComponent<BedItem>()._type = interactableType.Bed;
        }

        // The popularity and money gain notices: each rises from its own label prefab, plus or minus.
        public static void BuildNotices(PopGainNotif popularity, MoneyGainNotif money)
        {
            popularity.parent = popularity.transform;
            popularity.addObjPrefab = Notice("PopAddNotice");
            popularity.minusObjPrefab = Notice("PopMinusNotice");
            money.parent = money.transform;
            money.addObjPrefab = Notice("MoneyAddNotice");
            money.minusObjPrefab = Notice("MoneyMinusNotice");
        }

        static GameObject Notice(string name)
        {
            return SceneKit.Prefab(name, go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<CanvasGroup>();
                go.AddComponent<InfoUIObject>().infoText = SceneKit.Label(name + "Text", go.transform);
            });
        }

        // The tutorial panels, one per tutorial the game opens, each with its text from the "Tutorials" table.
        public static void BuildTutorials(TutorialController controller)
        {
            string[] ids =
            {
                "how_to_play", "inventory_tutorial", "grinder_tutorial", "espressomachines_tutorial", "filtercoffeemachines_tutorial",
                "milkfrother_tutorial", "kettle_tutorial", "icemaker_tutorial", "syrups_tutorial", "shaker_tutorial", "blender_tutorial",
                "knockbox_tutorial", "fill_tutorial", "utility_tutorial", "namewrite_tutorial", "tutorials_completed", "savethegame_tutorial"
            };
            controller.tutorials = new Tutorial[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                GameObject panel = SceneKit.New(ids[i], controller.transform, false);
                panel.AddComponent<CanvasGroup>().alpha = 0f;
                controller.tutorials[i] = panel.AddComponent<Tutorial>();
                controller.tutorials[i].tutorialIDN = ids[i];
                TMP_Text text = SceneKit.Label("TutorialText", panel.transform,
                    UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("Tutorials", ids[i]));
                text.gameObject.AddComponent<Reshown>();
            }
        }

        // The developer keys, with the UI camera and the test canvas they switch.
        public static void BuildDeveloperKeys(Transform canvas)
        {
            TestSystem test = SceneKit.Add<TestSystem>("TestSystem");
            test.uiCamera = SceneKit.Add<Camera>("UICamera");
            test.testCanvas = SceneKit.New("TestCanvas", canvas);
        }

        // The options screen and its settings screen: resolution, quality, vsync, frame cap, field of
        // view and volumes.
        static void Options(MainMenuController_H menu, Transform ui, UnityEngine.Events.UnityAction back)
        {
            Transform options = MenuScene.Page(menu, "OptionsCanvas", ui);
            MenuScene.Button(options, "GraphicsButton", "Settings", menu.GraphicsOptions);
            MenuScene.Button(options, "BackButton", "Back", back);
            Transform graphics = menu.GraphicsCanvas.transform;
            foreach (Text value in new[] { menu.FPSCapText, menu.FOVSliderText, menu.ResolutionValue })
            {
                value.gameObject.AddComponent<Reshown>();
            }
            MenuScene.Button(graphics, "ResolutionButton", "Resolution", menu.ChangeResolution);
            MenuScene.Button(graphics, "ApplyResolutionButton", "Apply", menu.SetResolution);
            UnityEventTools.AddIntPersistentListener(SceneKit.Add<Button>("QualityLeftButton", graphics).onClick, menu.ChangeQuality, 0);
            UnityEventTools.AddIntPersistentListener(SceneKit.Add<Button>("QualityRightButton", graphics).onClick, menu.ChangeQuality, 1);
            MenuScene.Button(graphics, "ApplyQualityButton", "Apply", menu.SetQuality);
            Setting(graphics, "VSyncSwitch", "_VSYNCModeToggleValue", 1f, true);
            Setting(graphics, "FPSCapSlider", "_FPSCapValue", 240f);
            Setting(graphics, "FOVSlider", "_FOVSliderValue", 120f);
            Setting(graphics, "SoundsSlider", "_SoundsValue", 1f);
            Setting(graphics, "MusicSlider", "_MusicValue", 1f);
            MenuScene.Button(graphics, "BackButton", "Back", menu.BackMenu_FromGraphicsOptions);
        }

        // A slider of the menu's UI kit: it keeps its value in PlayerPrefs under its key (a switch as
        // 0 or 1) and starts at the saved value.
        static void Setting(Transform parent, string name, string key, float max, bool isSwitch = false)
        {
            Slider slider = SceneKit.Add<Slider>(name, parent);
            slider.maxValue = max;
            slider.value = isSwitch ? PlayerPrefs.GetInt(key) : PlayerPrefs.GetFloat(key);
            slider.onValueChanged.AddListener(value =>
            {
                if (isSwitch)
                {
                    PlayerPrefs.SetInt(key, (int)value);
                }
                else
                {
                    PlayerPrefs.SetFloat(key, value);
                }
            });
        }

        // A label filled while its screen is hidden: it shows its text again when the screen appears.
        internal sealed class Reshown : MonoBehaviour
        {
            void OnEnable()
            {
                TMP_Text tmp = GetComponent<TMP_Text>();
                Text label = GetComponent<Text>();
                string text = tmp != null ? tmp.text : label.text;
                if (tmp != null)
                {
                    tmp.text = "";
                    tmp.text = text;
                }
                else
                {
                    label.text = "";
                    label.text = text;
                }
            }
        }

        // A canvas shown by fading its group in (the pause menu): its labels show again each time it
        // fades in.
        sealed class ShownWhenFadedIn : MonoBehaviour
        {
            bool m_shown;

            void LateUpdate()
            {
                bool shown = GetComponent<CanvasGroup>().alpha > 0.5f;
                if (shown && !m_shown)
                {
                    foreach (TMP_Text label in GetComponentsInChildren<TMP_Text>())
                    {
                        string text = label.text;
                        label.text = "";
                        label.text = text;
                    }
                }
                m_shown = shown;
            }
        }
    }
}
