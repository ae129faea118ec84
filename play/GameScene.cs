// Scene built in code as its scene file would hold it.
using System.Collections.Generic;
using System.Reflection;
using AchievementSystem;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    /// <summary>
    /// Builds the game scene in code. Components passed through Game are gathered in s_built, and
    /// each one is wired in a single pass after the managers, UI, camera and props exist. The
    /// builders called after that pass add their own objects and look up the scene's single
    /// instances with FindObjectOfType.
    /// </summary>
    public static class GameScene
    {
        // Every game component of the scene, wired once the scene is built.
        static readonly List<Component> s_built = new List<Component>();

        /// <summary>
        /// The order of steps matters. Everything that must be wired together is marked before the
        /// loop near the end. The customer, machine, environment and tutorial builders run only
        /// after that loop.
        /// </summary>
        public static void Build()
        {
            // Both registries are static. Clearing them lets a second build start empty, so the
            // wiring loop does not run again over components from an earlier scene.
            SceneKit.ClearSingletons();
            s_built.Clear();

            // The game manager that spawns the player where it stands; first, so the
            // player exists when the other scripts start.
            GameObject gameManager = SceneKit.New("GameManager");
            // The floor's top surface is at y = 0, since its centre is at -0.5 and it is 1 high.
            // Standing at y = 1 puts the player's spawn one unit above the ground.
            gameManager.transform.position = new Vector3(0f, 1f, 0f);
            // This is registered as a singleton but not marked with Game, so the wiring loop below
            // skips it.
            Single(gameManager.AddComponent<Photon.Pun.Demo.Asteroids.AsteroidsGameManager>());

            // The UI root; the controllers on it come below.
            Transform canvas = SceneKit.New("Canvas").transform;
            canvas.gameObject.AddComponent<Canvas>();

            // Managers, one object each; the player's wiring first, so it runs before the camera's Update.
            Transform systems = SceneKit.New("Systems").transform;
            // S puts the component on a new child of Systems, registers it as its type's single
            // instance and marks it for wiring.
            MultiplayerGameManager multiplayer = S<MultiplayerGameManager>("MultiplayerGameManager", systems);
            // The player's prompts and canvases start hidden; the code shows them when they apply.
            multiplayer.Weapons_UI = new[] { SceneKit.New("Weapon_UI_0", canvas, false), SceneKit.New("Weapon_UI_1", canvas, false) };
            // Each name must match a field on MultiplayerGameManager exactly, because Set looks
            // the field up by that string. Each canvas object is created inactive under the UI
            // root.
            foreach (string hidden in new[] { "interactObjectCanvas", "interactObjectZoomUI", "handFlashlightCanvas", "fightModeCanvas",
                "handFlashlightZoomUI", "interactObjectPickUpUI", "sitChairInteractionCanvas", "sleepingCanvas", "unconsciousCanvas" })
            {
                Set(multiplayer, hidden, SceneKit.New(hidden, canvas, false));
            }
            S<MainSystemController>("MainSystemController", systems);
            S<InventoryManager>("InventoryManager", systems);
            S<CraftingSystem>("CraftingSystem", systems);
            S<SoundSystem>("SoundSystem", systems);
            S<BuildManager>("BuildManager", systems);
            S<LocalizationManager>("LocalizationManager", systems);
            S<SpawnManager>("SpawnManager", systems);
            S<SaveSystem>("SaveSystem", systems);
            S<WarehouseController>("WarehouseController", systems);
            // BuildQueues fills the three lines on the manager that S just returned.
            BuildQueues(S<CustomerManager>("CustomerManager", systems));
            S<NonCustomerManager>("NonCustomerManager", systems);
            S<BodyGuardManager>("BodyGuardManager", systems);
            S<CarParkingManager>("CarParkingManager", systems);
            S<PoliceManager>("PoliceManager", systems);
            S<FuseBox>("FuseBox", systems);
            S<ElectricSwitch>("ElectricSwitch", systems);
            S<InventoryList>("InventoryList", systems);
            S<OrderTray>("OrderTray", systems);
            S<TriggerButton>("TriggerButton", systems);
            S<OpenCloseSign>("OpenCloseSign", systems);
            S<ManualDirtinessCreator>("TutorialGarbage", systems);
            S<CleaningController>("CleaningController", systems);
            S<CargoNotifyUI>("CargoNotifyUI", canvas);
            S<VentilationSystem>("VentilationSystem", systems);
            QuestController quests = S<QuestController>("QuestController", systems);
            // The quest highlight profiles are fresh empty assets, separate from each other.
            quests.questProfile = ScriptableObject.CreateInstance<HighlightPlus.HighlightProfile>();
            quests.defaultProfile = ScriptableObject.CreateInstance<HighlightPlus.HighlightProfile>();
            S<CargoManager>("CargoManager", systems);
            S<PropsSystem>("PropsSystem", systems);
            S<CafeController>("CafeController", systems);
            S<CafeTimeSystem>("CafeTimeSystem", systems);
            S<ReviewSystem>("ReviewSystem", systems);
            S<BillController>("BillController", systems);
            EnvironmentUpgradeSystem upgrades = S<EnvironmentUpgradeSystem>("EnvironmentUpgradeSystem", systems);
            upgrades.cafeLevelObj = SceneKit.Label("cafeLevel", canvas).gameObject;
            CafeSkillsController cafeSkills = S<CafeSkillsController>("CafeSkillsController", systems);
            // The total upgradable level is the number of skill assets. With the identifier lists
            // in GameData, that is 24 cafe skills and 10 character skills.
            cafeSkills.cafeSkills = GameData.CafeSkills();
            cafeSkills.cafeSkillTotalUpgradableLevel = cafeSkills.cafeSkills.Length;
            CharacterSkillsController characterSkills = S<CharacterSkillsController>("CharacterSkillsController", systems);
            characterSkills.characterSkills = GameData.CharacterSkills();
            characterSkills.characterSkillTotalUpgradableLevel = characterSkills.characterSkills.Length;
            S<LoanManager>("LoanManager", systems);
            // Achievements() caches its array, so later calls return this same array until
            // GameData.Clear drops it.
            S<AchievementController>("AchievementController", systems).achievementList = GameData.Achievements();
            BuildTraffic(S<TrafficController>("TrafficController", systems));
            GameData.Lights(S<LightManager>("LightManager", systems));
            Staff.Build(S<StaffAI.StaffManager>("StaffManager", systems));
            // The SaveSystem reference was not kept when it was made, so it is found again among
            // the children of Systems.
            Items.Build(systems.GetComponentInChildren<SaveSystem>());

            // The UI.
            GameUIController ui = S<GameUIController>("GameUIController", canvas);
            // The popup controller shares the GameUIController's object. It is still marked for
            // wiring and registered as its type's single instance.
            PopupCanvasUIController popups = Single(Game(ui.gameObject.AddComponent<PopupCanvasUIController>()));
            S<InventoryUIController>("InventoryUIController", canvas);
            BuildQuestUI(S<QuestUIController>("QuestUIController", canvas));
            S<RadialMenuController>("RadialMenuController", canvas);
            Menus.BuildTutorials(S<TutorialController>("TutorialController", canvas));
            S<CraftingMenuController>("CraftingMenuController", canvas);
            S<LootTable>("LootTable", canvas);
            MainMenuController_H menu = S<MainMenuController_H>("MenuController", canvas);
            // One preview and pipeline per quality level, as in the main menu.
            int levels = QualitySettings.names.Length;
            menu.qualityContainers = new GameObject[levels];
            menu.QualityPipelines = new UnityEngine.Rendering.RenderPipelineAsset[levels];
            for (int i = 0; i < levels; i++)
            {
                menu.qualityContainers[i] = SceneKit.New("Quality" + i, menu.transform, false);
                menu.QualityPipelines[i] = ScriptableObject.CreateInstance<UnityEngine.Rendering.RenderPipelineAsset>();
            }
            // The pause menu fades between its root canvas and the in-game one.
            menu.RootCanvas = SceneKit.New("PauseRootCanvas", menu.transform);
            // The pause root starts fully transparent. The static canvas keeps CanvasGroup's
            // default alpha of 1.
            menu.RootCanvas.AddComponent<CanvasGroup>().alpha = 0f;
            menu.StaticCanvas = SceneKit.New("StaticCanvas", menu.transform);
            menu.StaticCanvas.AddComponent<CanvasGroup>();
            menu.FaderCanvas = SceneKit.Add<Image>("FaderCanvas", menu.transform).gameObject;
            Menus.BuildPause(menu);
            S<ItemStorageUIController>("ItemStorageUIController", canvas);
            S<OrderListController>("OrderListController", canvas);
            CafeCanvasController tablet = S<CafeCanvasController>("CafeCanvasController", canvas);
            Tablet.Build(tablet, canvas);
            Staff.BuildTabs(tablet);
            Progress.Build(tablet, cafeSkills, characterSkills, upgrades);
            Menus.BuildSleep(ui, canvas);
            Menus.BuildNotices(S<PopGainNotif>("PopGainNotif", canvas), S<MoneyGainNotif>("MoneyGainNotif", canvas));
            Progress.BuildAchievements(popups, tablet, canvas);
            S<Ricimi.Gradient>("TempValGradient", canvas);
            S<HoverItem>("HoverItem", canvas);
            BuildToasts(canvas);
            BuildInventoryTabs(S<TabMenuController>("TabMenuController", canvas));
            S<UIOverlayController>("UIOverlayController", canvas);
            S<UIControllerDEMO>("UIControllerDEMO", canvas);
            UnityEngine.InputSystem.UI.CustomVirtualMouse cursor = S<UnityEngine.InputSystem.UI.CustomVirtualMouse>("VirtualMouse", canvas);
            // The virtual mouse moves this image's RectTransform as its cursor.
            cursor.cursorTransform = SceneKit.Add<Image>("Cursor", cursor.transform).rectTransform;

            // The floor the player lands on.
            GameObject floor = SceneKit.New("Floor");
            floor.tag = "Ground";
            BoxCollider ground = floor.AddComponent<BoxCollider>();
            // The floor is 200 by 200 units and tagged Ground, so it reaches well past the cafe
            // and street objects placed nearby.
            ground.size = new Vector3(200f, 1f, 200f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);

            SceneKit.New("dummyMain_RotateObject");
            Menus.BuildDeveloperKeys(canvas);

            // The camera the player's scripts find as Camera.main.
            GameObject cam = SceneKit.New("Main Camera");
            cam.tag = "MainCamera";
            // The camera stands at eye height, 1.7 units above the floor's top.
            cam.transform.position = new Vector3(0f, 1.7f, 0f);
            Single(cam.AddComponent<Camera>());
            cam.AddComponent<AudioListener>();
            cam.AddComponent<CameraMovement>();
            // camFollower and MouseLook are marked for wiring, unlike Camera, AudioListener and
            // CameraMovement.
            Single(Game(cam.AddComponent<camFollower>()));
            Single(Game(cam.AddComponent<MouseLook>()));

            Props.Build(canvas);
            Recipes.Build(canvas);
            MachineCounter.Build();
            // The cafe's front and street.
            Street.Build();
            Shop.Build(systems, canvas);

            // The wiring happens here, after every marked component exists, so references between
            // them can be found. The four builders after this loop wire what they add themselves.
            foreach (Component c in s_built)
            {
                SceneKit.Wire(c);
            }
            Customers.Build(canvas);
            Machines.Build();
            EnvironmentProps.Build();
            TutorialChain.Build(canvas);
        }

        // The quest bar: its title, three task rows and a background per task count.
        static void BuildQuestUI(QuestUIController quests)
        {
            // The bar gets a CanvasGroup, and its title and task rows are children of the bar.
            quests.questBar = SceneKit.New("QuestBar", quests.transform);
            quests.questBar.AddComponent<CanvasGroup>();
            quests.titleText = SceneKit.Label("QuestTitle", quests.questBar.transform);
            quests.taskUIs = new TaskUI[3];
            quests._BackgroundObjects = new GameObject[3];
            // Task row i and background i are made in the same pass, so the two arrays stay
            // index-aligned with three entries each.
            for (int i = 0; i < 3; i++)
            {
                TaskUI task = Game(SceneKit.Add<TaskUI>("Task" + i, quests.questBar.transform));
                task.gameObject.AddComponent<Image>();
                task.Description = SceneKit.Label("TaskDescription" + i, task.transform);
                task.Progress = SceneKit.Label("TaskProgress" + i, task.transform);
                quests.taskUIs[i] = task;
                quests._BackgroundObjects[i] = SceneKit.New("QuestBackground" + i, quests.questBar.transform);
            }
        }

        // The inventory's category tabs (coffee machines, decoration, shelves) with their buttons, and its entry prefab (a use button with a sell button).
        static void BuildInventoryTabs(TabMenuController menu)
        {
            menu.tabs = new TabFrame[3];
            for (int i = 0; i < menu.tabs.Length; i++)
            {
                TabFrame tab = SceneKit.Add<TabFrame>("InventoryTab" + i, menu.transform, false);
                // Tab i gets category (itemCategory)i, so categories 0, 1 and 2 are covered in
                // enum order.
                tab.tabCategory = (itemCategory)i;
                tab.tabContentBox = SceneKit.New("Content", tab.transform).transform;
                menu.tabs[i] = tab;
                // The listener stores i as a persistent argument, so button i calls openTab(i),
                // for example button 2 opens tab 2. The value is not a captured loop variable.
                UnityEditor.Events.UnityEventTools.AddIntPersistentListener(SceneKit.Add<Button>("InventoryTabButton" + i, menu.transform).onClick, menu.openTab, i);
            }
            // In each inventory entry, the whole entry is a button that calls UseItem. A child
            // SellButton calls SellItem on the same InventoryUIItem.
            menu.UIItemPrefab = SceneKit.Prefab("InventoryUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                InventoryUIItem entry = go.AddComponent<InventoryUIItem>();
                SceneKit.Wire(entry);
                UnityEditor.Events.UnityEventTools.AddPersistentListener(go.AddComponent<Button>().onClick, entry.UseItem);
                SceneKit.Button("SellButton", go.transform, entry.SellItem);
            });
        }

        // Toasts, info notices and unlock notices with their prefabs; the toast bar is shown while a toast is up.
        static void BuildToasts(Transform canvas)
        {
            ToastUI toasts = S<ToastUI>("Toasts", canvas);
            // The toast object starts inactive, with its label as a child.
            toasts.toastObject = SceneKit.New("ToastObject", toasts.transform, false);
            toasts.toastTest = SceneKit.Label("Toast", toasts.toastObject.transform);
            toasts.toastTest.gameObject.AddComponent<Menus.Reshown>();

            InfoUI info = S<InfoUI>("InfoUI", canvas);
            info.infoBar = SceneKit.New("InfoBar", info.transform);
            info.infoBar.AddComponent<RectTransform>();
            info.infoBar.AddComponent<CanvasGroup>();
            // The info bar's own transform is stored in InfoUI's parent field.
            info.parent = info.infoBar.transform;
            info.infoUIObject = SceneKit.Prefab("InfoUIObject", go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<InfoUIObject>().infoText = SceneKit.Label("Info", go.transform);
            });

            AchGainNotif notices = S<AchGainNotif>("AchGainNotif", canvas);
            // The notice component's own transform is its parent field.
            notices.parent = notices.transform;
            notices.addObjPrefab = SceneKit.Prefab("AchNotifUIObject", go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<CanvasGroup>();
                SceneKit.Wire(go.AddComponent<AchNotifUIObject>());
            });
        }

        // The player's checkout line (0) and the two barista lines (1, 2): a sign, a till and places to stand.
        static void BuildQueues(CustomerManager customers)
        {
            string[] names = { "_playerQueue", "_baristaQueueOne", "_baristaQueueTwo" };
            for (int q = 0; q < names.Length; q++)
            {
                Transform line = SceneKit.New("Queue" + q, customers.transform).transform;
                line.position = new Vector3(4f * q, 0f, 6f);
                BaristaQueue queue = new BaristaQueue();
                queue.orderIndex = q;
                queue.checkoutSign = Game(SceneKit.Add<CheckoutSign>("CheckoutSign", line));
                queue.cafePC = SceneKit.New("CafePC", line);
                queue.baristaPosition = SceneKit.New("BaristaPosition", line).transform;
                queue.spawnPositions = new TargetPositions[3];
                for (int i = 0; i < queue.spawnPositions.Length; i++)
                {
                    queue.spawnPositions[i] = SceneKit.Add<TargetPositions>("Spot" + i, line);
                    // The three places run back from the line along local z at 0, 1.5 and 3.
                    queue.spawnPositions[i].transform.localPosition = new Vector3(0f, 0f, 1.5f * i);
                }
                // The queue is stored in the CustomerManager field whose name sits at index q, so
                // the names must match those fields exactly.
                Set(customers, names[q], queue);
            }
            // These start at the manager's origin. Customers.Build later moves them to (-3, 0, 14)
            // and (3, 0, 14).
            customers.spawnPos = SceneKit.New("CustomerSpawn", customers.transform).transform;
            customers.exitPos = SceneKit.New("CustomerExit", customers.transform).transform;
        }

        // Sets a private serialized field, as the inspector does.
        internal static void Set(object target, string field, object value)
        {
            // GetField returns null when no instance field of that name is found on the runtime
            // type. SetValue is then called on null and throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // Four road lanes far off the cafe, each with its moving object and a one-vehicle pool.
        static void BuildTraffic(TrafficController traffic)
        {
            // Each of the four parallel arrays holds one entry per lane, indexed the same way.
            const int lanes = 4;
            traffic.startPositions = new Transform[lanes];
            traffic.trafficObjects = new GameObject[lanes];
            traffic.Lines = new GameObject[lanes];
            traffic.isLineBusy = new bool[lanes];
            GameObject[][] stocks = new GameObject[lanes][];
            for (int i = 0; i < lanes; i++)
            {
                GameObject line = SceneKit.New("Line" + (i + 1), traffic.transform);
                // The lanes start 500 units behind the cafe at x = -100, -90, -80 and -70, ten
                // units apart.
                line.transform.position = new Vector3(-100f + 10f * i, 0f, -500f);
                traffic.Lines[i] = line;
                traffic.trafficObjects[i] = SceneKit.New("Traffic" + (i + 1), line.transform);
                // Each lane's pool holds a single Car object, parented under that lane's traffic
                // object.
                stocks[i] = new[] { SceneKit.New("Car", traffic.trafficObjects[i].transform) };
            }
            traffic.carStock_Line1 = stocks[0];
            traffic.carStock_Line2 = stocks[1];
            traffic.carStock_Line3 = stocks[2];
            traffic.carStock_Line4 = stocks[3];
        }

        // A manager or UI controller: the scene's single instance of its type, on its own object.
        internal static T S<T>(string name, Transform parent) where T : Component
        {
            // The component is added, then marked for wiring, then registered as its type's single
            // instance.
            return Single(Game(SceneKit.Add<T>(name, parent)));
        }

        static T Single<T>(T c) where T : Object
        {
            // Registration goes through SceneKit.Singleton, which ClearSingletons resets at the
            // start of Build.
            return SceneKit.Singleton(c);
        }

        // Marks a component for wiring.
        internal static T Game<T>(T c) where T : Component
        {
            // There is no duplicate check, so a component passed to Game twice is wired twice by
            // the loop in Build.
            s_built.Add(c);
            return c;
        }
    }
}
