// Scene 0, the main menu, built in code as its scene file would hold it: the menu controller and its
// screens, the lobby's network script, the character previews and the camera.
using System.Reflection;
using AdvancedCustomizableSystem;
using DG.Tweening;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Play
{
    public static class MenuScene
    {
        // Save slots on the load screen, ids 1 to SlotCount (PlayerPrefs "slot_<id>").
        public const int SlotCount = 3;

        public static void Build()
        {
            SceneKit.ClearSingletons();

            // The camera with its idle sway, which the menu pauses while the cafe name is edited.
            Camera camera = SceneKit.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(-2.74f, 1.24f, 11.73f);
            DOTweenAnimation sway = camera.gameObject.AddComponent<DOTweenAnimation>();
            sway.animationType = DOTweenAnimation.AnimationType.LocalMove;
            sway.isRelative = true;
            sway.endValueV3 = new Vector3(0f, 0.05f, 0f);
            sway.duration = 4f;
            sway.loops = -1;
            sway.loopType = LoopType.Yoyo;
            sway.easeType = Ease.InOutSine;

            MainMenuController_H menu = SceneKit.Singleton(SceneKit.Add<MainMenuController_H>("MainMenuController_H"));
            SceneKit.Singleton(SceneKit.Add<LocalizationManager>("LocalizationManager"));
            menu.PhotonScripts = SceneKit.Add<LobbyMainPanel>("PhotonScripts").gameObject;
            menu.CustomizationPlayerMale = SceneKit.Add<CharacterCustomization>("CustomizationPlayerMale").gameObject;
            menu.CustomizationPlayerFemale = SceneKit.Add<CharacterCustomization>("CustomizationPlayerFemale", null, false).gameObject;

            Canvas canvas = SceneKit.Add<Canvas>("RootCanvas");
            menu.RootCanvas = canvas.gameObject;
            menu.canvasScaler = canvas.gameObject.AddComponent<CanvasScaler>();
            canvas.gameObject.AddComponent<CanvasGroup>();
            Transform ui = SceneKit.New("WholeUI", canvas.transform).transform;
            menu.WholeUI = ui.gameObject;
            menu.CustomizationSystemMale = Customizer("CustomizationSystemMale", canvas.transform);
            menu.CustomizationSystemFemale = Customizer("CustomizationSystemFemale", canvas.transform);

            // First screen.
            Transform main = Page(menu, "MainMenuCanvas", ui, true);
            menu.CampingSimulatorHeadText = Caption("CampingSimulatorHeadText", main, "Main Menu").gameObject;
            Button(main, "SinglePlayerButton", "Single Player", menu.SinglePlayer);
            GameObject online = Button(main, "MultiPlayerButton", "Multiplayer", menu.MultiPlayer);
            menu.MultiplayerMenuButtonsRequiredConnection = new[] { online };
            Button(main, "QuitButton", "Quit", menu.Quit);

            Transform quit = Page(menu, "AreYouSureQuitMenu", ui);
            Caption("QuitQuestionText", quit, "Are you sure you want to quit?");
            Button(quit, "QuitYesButton", "Yes", menu.QuitYes);
            Button(quit, "QuitNoButton", "No", menu.QuitNo);

            Transform single = Page(menu, "SinglePlayerCanvas", ui);
            Button(single, "NewGameButton", "New Game", menu.SinglePlayerToMapSelectStartStage);
            Button(single, "LoadGameButton", "Load Game", menu.SinglePlayerToLoadGameStage);
            Button(single, "BackButton", "Back", menu.BackMenu_FromSinglePlayerCanvas);

            // New cafe: the map (only map 0 has a scene), the cafe's name and the start button.
            Transform create = Page(menu, "OfflineCreateRoomCanvas", ui);
            Caption("MapNameText", create, "Map 1");
            menu.CafeNameInputField = SceneKit.Add<InputField>("CafeNameInputField", create);
            menu.StartGameReadyButtonOffline = Button(create, "StartGameButton", "Start", menu.SinglePlayerBackpackLoadStage);
            Button(create, "BackButton", "Back", menu.BackMenu_FromCreateGameSinglePlayerCanvas);

            Transform starting = Page(menu, "MultiGameAboutToStartCanvas", ui);
            Caption("GameAboutToStartText", starting, "The game is about to start...");

            Transform load = Page(menu, "LoadSingleSlotCanvas", ui);
            Slots(menu, load);
            Button(load, "BackButton", "Back", menu.BackMenu_FromLoadGame);

            // The online lobby's start buttons: each frame the menu sets their captions and shows or hides
            // each button through its caption's parent.
            Transform room = Page(menu, "MultiInsideRoomCanvas", ui);
            menu.StartGamePhotonButton = SceneKit.New("StartGamePhotonButton", room, false);
            menu.StartGameMenuButton = SceneKit.Add<Button>("StartGameMenuButton", room).gameObject;
            menu.StartGameMenuButtonText = SceneKit.Add<Text>("StartGameMenuButtonText", menu.StartGameMenuButton.transform);
            Transform backpack = Page(menu, "MultiBackpackLoadingGameCanvas", ui);
            menu.StartGameMenuButtonAllSetAndReady = SceneKit.Add<Button>("StartGameMenuButtonAllSetAndReady", backpack).gameObject;
            menu.StartGameMenuButtonAllSetAndReadyText = SceneKit.Add<Text>("StartGameMenuButtonAllSetAndReadyText", menu.StartGameMenuButtonAllSetAndReady.transform);

            // Graphics options: the values the menu writes, and one preview per quality level.
            Transform graphics = Page(menu, "GraphicsCanvas", ui);
            menu.FPSCapText = SceneKit.Add<Text>("FPSCapText", graphics);
            menu.FOVSliderText = SceneKit.Add<Text>("FOVSliderText", graphics);
            menu.ResolutionValue = SceneKit.Add<Text>("ResolutionValue", graphics);
            int levels = QualitySettings.names.Length;
            menu.qualityContainers = new GameObject[levels];
            menu.QualityPipelines = new RenderPipelineAsset[levels];
            for (int i = 0; i < levels; i++)
            {
                menu.qualityContainers[i] = SceneKit.New("Quality" + i, graphics, false);
                menu.QualityPipelines[i] = ScriptableObject.CreateInstance<RenderPipelineAsset>();
            }

            // One map: its preview on the new-cafe screen, on the start screen and in the world.
            menu.mapContainers = new[] { SceneKit.New("Map0", create) };
            menu.mapContainers2 = new[] { SceneKit.New("Map0", starting) };
            menu.mapContainers3 = new[] { SceneKit.New("Map0") };

            menu.rebindOverrideOverlayObject = SceneKit.New("rebindOverrideOverlayObject", canvas.transform, false);
            menu.FaderCanvas = SceneKit.Add<Image>("FaderCanvas", canvas.transform).gameObject;
            menu.FaderCanvas.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

            Menus.BuildMain(menu, main, ui);

            // The other screens and popups start hidden; the rest is plain UI and placeholder sound.
            foreach (FieldInfo f in typeof(MainMenuController_H).GetFields())
            {
                if (f.FieldType == typeof(GameObject) && f.GetValue(menu) == null
                    && (f.Name.EndsWith("Canvas") || f.Name.EndsWith("Menu") || f.Name.EndsWith("Pop")))
                {
                    f.SetValue(menu, SceneKit.New(f.Name, ui, false));
                }
            }
            SceneKit.Wire(menu);
        }

        // The save slots, each a button that loads (or, on the save screen, saves) its slot.
        internal static void Slots(MainMenuController_H menu, Transform load)
        {
            menu.LoadSlots = new GameObject[SlotCount];
            for (int i = 0; i < SlotCount; i++)
            {
                string name = "LoadSlot" + (i + 1);
                Button button = SceneKit.Add<Button>(name, load);
                LoadSlotIdentifier slot = button.gameObject.AddComponent<LoadSlotIdentifier>();
                slot.slotId = i + 1;
                slot.menuController = menu;
                slot.slotNameText = SceneKit.Label(name + "NameText", button.transform);
                slot.slotDateText = SceneKit.Label(name + "DateText", button.transform);
                UnityEventTools.AddPersistentListener(button.onClick, slot.SlotClicked);
                menu.LoadSlots[i] = button.gameObject;
            }
        }

        internal static Transform Page(MainMenuController_H menu, string field, Transform parent, bool active = false)
        {
            GameObject screen = SceneKit.New(field, parent, active);
            typeof(MainMenuController_H).GetField(field).SetValue(menu, screen);
            return screen.transform;
        }

        // A button with its caption, wired to the menu handler as the inspector wires it.
        internal static GameObject Button(Transform parent, string name, string caption, UnityAction onClick)
        {
            Button button = SceneKit.Button(name, parent, onClick);
            Caption(name + "Text", button.transform, caption);
            return button.gameObject;
        }

        static TMP_Text Caption(string name, Transform parent, string text)
        {
            TMP_Text label = SceneKit.Label(name, parent);
            label.gameObject.AddComponent<ShownText>().text = text;
            return label;
        }

        // A customization panel: faded in and out by the menu, hidden until opened.
        static GameObject Customizer(string name, Transform parent)
        {
            GameObject panel = SceneKit.Add<UIControllerDEMO>(name, parent, false).gameObject;
            panel.AddComponent<CanvasGroup>().alpha = 0f;
            return panel;
        }

        // A label's fixed text, put on again each time the label is shown, so a screen's captions print
        // when the screen appears.
        sealed class ShownText : MonoBehaviour
        {
            public string text;

            void OnEnable()
            {
                TMP_Text label = GetComponent<TMP_Text>();
                label.text = "";
                label.text = text;
            }
        }
    }
}
