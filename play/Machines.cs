// Machine prefabs as their prefab files hold them, the kit to build more, and the machines a new cafe starts with.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Play
{
    // The kit: Prefab(name, build) makes a prefab template and registers it under that name for
    // SpawnManager.spawnObject (the shop, cargo and save spawn by prefab_name), PhotonNetwork.Instantiate and
    // Resources.Load. Inside build: Root(go, machineType, interactableType, item) makes the BaseMachine root
    // (MachineAttributes, its own ElectricSwitch, sound, a body collider); HandRoot(go, machineType, item, manual,
    // containerType, accepted...) a carried BaseHandMachine around its machineContainer; Function<T>(root, type,
    // power) adds a MachineFunction (on a hand machine's root); Slot, Button (UnityEvent wired as the inspector
    // does), Lcd and NewContainer add parts; Item(identifier, prefab) is the prefab's InventoryItem (itemPrefab
    // set, listed in the save system); call Wire(go) last. Place(prefab, position, rotation) puts a copy in the
    // cafe as a new cafe holds it (SpawnManager.preSpawnedItems). Objects stand on their pivots; fronts face -z.
    // The coffee items themselves are Items.Get(identifier) (play/Items.cs).
    public static class Machines
    {
        public const string Espresso = "Espresso_Lvl1", Grinder = "Grinder_lvl1", Portafilter = "Portafilter", ShortCup = "ShortCup",
            BeanBag = "CoffeeBag", KnockBox = "KnockBox", HandGrinder = "HandGrinder_1", ElectricHandGrinder = "HandGrinder_Electric1",
            HandFrother = "HandFrother_1", ElectricFrother = "Milk_FrothersLvl1", WhipCreamer = "WhipCreamer_1", Shaker = "Shaker_1",
            MilkCarton = "MilkCarton", CreamCarton = "CreamCarton", IceBox = "IceBox", Scoop = MachineCounter.IceScoop;

        const int InteractableLayer = 8, SlotLayer = 17;

        public static void Build()
        {
            // The cups (the props' prefabs) take every coffee item and cool or warm toward the room.
            foreach (Container cup in Object.FindObjectOfType<SpawnManager>().spawnableObjects.Select(p => p.GetComponent<Container>())
                .Concat(Object.FindObjectsOfType<Container>()).Where(c => c != null && c._containerType == Container.ContainerType.Cup))
            {
                cup.acceptedItems = cup.acceptedItems.Union(Items.All()).ToArray();
                cup.isTempSensitive = true;
            }
            Prefab(Portafilter, go => NewContainer(go, interactableType.container, Container.ContainerType.Spout, 20f,
                new[] { Items.Get(Items.Grounds[0]), Items.Get(Items.Grounds[1]), Items.Get(Items.Grounds[2]), Items.Get(Items.Depleted) }, Item("portafilter", go)));
            Prefab(BeanBag, go => NewContainer(go, interactableType.container, Container.ContainerType.Coffeebag, 1000f, new[] { Items.Get(Items.Beans) }, Item("coffee_beans_brasil_standard", go)));
            Prefab(KnockBox, go =>
            {
                EspressoKnockBox box = Interactable<EspressoKnockBox>(go, interactableType.KnockBox, new Vector3(0.2f, 0.2f, 0.2f));
                box.correspodingItem = Item("knockbox", go);
                box.canPickedUp = box.canDestroyable = true;
                box.container = NewContainer(SceneKit.New("Bin", go.transform), interactableType.container, Container.ContainerType.Knockbox, 500f,
                    new[] { Items.Get(Items.Grounds[0]), Items.Get(Items.Grounds[1]), Items.Get(Items.Grounds[2]), Items.Get(Items.Depleted) }, null);
                box.container.canPickedUp = false;
                box.container.GetComponent<BoxCollider>().enabled = false;
                Wire(go);
            });
            Prefab(Grinder, BuildGrinder);
            Prefab(Espresso, BuildEspresso);
            Prefab(CreamCarton, go => NewContainer(go, interactableType.container, Container.ContainerType.Cream, 500f, new[] { Items.Get(Items.Cream) }, Item("cream_carton", go)));
            Prefab(IceBox, go => NewContainer(go.AddComponent<AnimatedContainer>().gameObject, interactableType.container, Container.ContainerType.EndlessContainer, 2000f, new[] { Items.Get(Items.Ice) }, Item("icebox", go)).canPickedUp = false);
            BuildHandMachines();

            BuildOverlay(Object.FindObjectOfType<UIOverlayController>());
            // The presses and shakes of hand machines play one of these.
            SoundSystem sounds = Object.FindObjectOfType<SoundSystem>();
            sounds.manualShakeSounds = new[] { AudioClip.Create("Shake", 44100, 1, 44100, false) };
            sounds.manualShakerSounds = new[] { AudioClip.Create("Shaker", 44100, 1, 44100, false) };
            sounds.manualFrotherPressSounds = new[] { AudioClip.Create("FrotherPress", 44100, 1, 44100, false) };

            // The dosage tutorial a slot shows once, after the main tutorial (closed with Enter), beside the others.
            const string dosage = "espressomachinesdosage_tutorial";
            TutorialController tutorials = Object.FindObjectOfType<TutorialController>();
            GameObject panel = SceneKit.New(dosage, tutorials.transform, false);
            panel.AddComponent<CanvasGroup>().alpha = 0f;
            panel.AddComponent<Tutorial>().tutorialIDN = dosage;
            SceneKit.Label("TutorialText", panel.transform, UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("Tutorials", dosage));
            tutorials.tutorials = new List<Tutorial>(tutorials.tutorials ?? new Tutorial[0]) { panel.GetComponent<Tutorial>() }.ToArray();

            // What a new cafe holds (the fuse box on the wall is the shop's, play/Shop.cs): the machines on the
            // counter before the player with a bag of beans, a portafilter, a cup, the knock box, the electric
            // frother and an ice box.
            GameObject counter = SceneKit.New("EspressoCounter");
            counter.tag = "Placeable";
            counter.AddComponent<BoxCollider>().size = new Vector3(8f, 0.9f, 0.8f);
            counter.transform.position = new Vector3(0f, 0.45f, 2.5f);
            Place(Grinder, new Vector3(-1f, 0.9f, 2.5f));
            Place(Espresso, new Vector3(0.6f, 0.9f, 2.5f));
            Place(BeanBag, new Vector3(-2f, 0.9f, 2.3f)).GetComponent<Container>().AddFill(new CupFill(Items.Get(Items.Beans), 250f, 25f));
            Place(Portafilter, new Vector3(-0.2f, 0.9f, 2.2f));
            Place(ShortCup, new Vector3(1.6f, 0.9f, 2.2f));
            Place(KnockBox, new Vector3(2.6f, 0.9f, 2.3f));
            Place(ElectricFrother, new Vector3(2.05f, 0.9f, 2.3f));
            Place(IceBox, new Vector3(3f, 0.9f, 2.3f)).GetComponent<Container>().AddFill(new CupFill(Items.Get(Items.Ice), 100f, -5f));
            // The back counter's left end, beside the machine counter (play/MachineCounter.cs): cream and the hand
            // machines, with room left to put things down where the view meets the counter.
            GameObject back = Object.Instantiate(counter, new Vector3(-2.85f, 0.45f, -2.5f), Quaternion.identity);
            back.name = "HandMachineCounter";
            back.GetComponent<BoxCollider>().size = new Vector3(2.3f, 0.9f, 0.8f);
            Place(HandGrinder, new Vector3(-3.7f, 0.9f, -2.3f));
            Place(HandFrother, new Vector3(-3.42f, 0.9f, -2.3f));
            Place(WhipCreamer, new Vector3(-3.14f, 0.9f, -2.3f));
            Place(Shaker, new Vector3(-2.86f, 0.9f, -2.3f));
            Place(CreamCarton, new Vector3(-2.6f, 0.9f, -2.3f)).GetComponent<Container>().AddFill(new CupFill(Items.Get(Items.Cream), 500f, 5f));
            // The wall at the left, above the storage, to look at while working a hand machine (nothing is put on it).
            GameObject wall = SceneKit.New("Wall");
            wall.tag = "Walls";
            wall.AddComponent<BoxCollider>().size = new Vector3(0.2f, 3f, 3.2f);
            wall.transform.position = new Vector3(-4.2f, 2f, 0f);
        }

        // The hand machines: carried, filled by pouring, worked by E presses in interaction mode (manual) or
        // by their button (electric, 10 s).
        static void BuildHandMachines()
        {
            InventoryItem[] beans = { Items.Get(Items.Beans), Items.Get(Items.Grounds[1]) };
            foreach (bool manual in new[] { true, false })
            {
                Prefab(manual ? HandGrinder : ElectricHandGrinder, go =>
                {
                    BaseHandMachine root = HandRoot(go, MachineType.Grinder, Item(manual ? "handgrinder_1" : "handgrinder_electric1", go), manual, Container.ContainerType.HandGrinder, beans);
                    HandGrinder grinder = Function<HandGrinder>(root, MachineType.Grinder, 1f);
                    grinder.machine = root;
                    grinder.grindingItem = Items.Get(Items.Beans);
                    grinder.grindedItem = Items.Get(Items.Grounds[1]);
                    if (!manual)
                    {
                        Button(go, "HandGrinderButton", new Vector3(0.1f, 0.2f, -0.1f), grinder.RunMachine, 1);
                    }
                    Wire(go);
                });
            }
            InventoryItem[] milks = { Items.Get(Items.Milk), Items.Get(Items.SteamedMilk), Items.Get(Items.Froth) };
            foreach (bool manual in new[] { true, false })
            {
                Prefab(manual ? HandFrother : ElectricFrother, go =>
                {
                    BaseHandMachine root = HandRoot(go, MachineType.MilkFrother, Item(manual ? "handfrother_1" : "milkfrother_1", go), manual, Container.ContainerType.HandFrother, milks);
                    HandFrother frother = Function<HandFrother>(root, MachineType.MilkFrother, 5f);
                    frother.handMachine = root;
                    frother.frothingItem = Items.Get(Items.Milk);
                    frother.frotherItem = Items.Get(Items.Froth);
                    HandFrotherPress press = SceneKit.Add<HandFrotherPress>("Plunger", go.transform);
                    press.switchObject = SceneKit.New("Body", go.transform);
                    press.afterTog = new Vector3(0f, -0.05f, 0f);
                    frother.machineAnimations = new MachineButtonAnimation[] { press };
                    frother.frothButtonAnim = SceneKit.Add<MachineButtonAnimation>("FrothLight", go.transform);
                    frother.heatButtonAnim = SceneKit.Add<MachineButtonAnimation>("HeatLight", go.transform);
                    if (!manual)
                    {
                        Button(go, "FrotherButton", new Vector3(0.1f, 0.2f, -0.1f), frother.RunMachine, 1);
                        Button(go, "FrotherHeatButton", new Vector3(-0.1f, 0.2f, -0.1f), frother.RunHeatMachine);
                    }
                    Wire(go);
                });
            }
            Prefab(WhipCreamer, go =>
            {
                BaseHandMachine root = HandRoot(go, MachineType.WhipCreamer, Item("whipcreamer_1", go), true, Container.ContainerType.WhipCream,
                    Items.Get(Items.Cream), Items.Get(Items.WhippedCream));
                WhipCreamer whip = Function<WhipCreamer>(root, MachineType.WhipCreamer, 1f);
                whip.machine = root;
                whip.whippingItem = Items.Get(Items.Cream);
                whip.recipeList = new List<MachineRecipe> { Recipe(Items.WhippedCream) };
                whip.shakerObject = ShakeAnimation(whip).gameObject;
                Wire(go);
            });
            Prefab(Shaker, go =>
            {
                BaseHandMachine root = HandRoot(go, MachineType.Shaker, Item("shaker_1", go), true, Container.ContainerType.CoctailShaker,
                    Items.Get(Items.Espresso), Items.Get(Items.Ice), Items.Get(Items.Milk), Items.Get(Items.Shakerato));
                ShakerFunction shaker = Function<ShakerFunction>(root, MachineType.Shaker, 1f);
                shaker.shakerRecipes = new List<CoffeeRecipe> { Shakerato() };
                shaker.shakerObject = ShakeAnimation(shaker).gameObject;
                Wire(go);
            });
        }

        // The punch a shake press gives the machine's body, which then returns to its rest position.
        static HandMachine_Shaker ShakeAnimation(MachineFunction function)
        {
            HandMachine_Shaker shake = SceneKit.Add<HandMachine_Shaker>("ShakeAnimation", function.transform);
            shake.switchObject = SceneKit.New("Body", function.transform);
            shake.switchObject.transform.localPosition = new Vector3(0f, 0.12f, 0f);
            function.machineAnimations = new MachineButtonAnimation[] { shake };
            return shake;
        }

        // The shaken recipe the shaker knows: espresso shaken with ice (a tall cup's measure).
        static CoffeeRecipe Shakerato()
        {
            CoffeeRecipe recipe = ScriptableObject.CreateInstance<CoffeeRecipe>();
            recipe.name = Items.Shakerato;
            recipe.recipeKey = Items.Shakerato;
            recipe.isShakeNeeded = true;
            recipe.shakeItem = Items.Get(Items.Shakerato);
            recipe.isIcedCoffee = true;
            recipe.sizeDetails = new[]
            {
                new SizeDetail
                {
                    cupSize = CupSize.tallCup, price = 5,
                    recipeItems = new[] { new RecipeItemSet { item = Items.Get(Items.Espresso), amount = 60 }, new RecipeItemSet { item = Items.Get(Items.Ice), amount = 100 } }
                }
            };
            return recipe;
        }

        // The grinder: beans are poured into its hopper (the fixed input container); a portafilter goes on the
        // output slot; buttons run it and step the grind size, shown on its label.
        static void BuildGrinder(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.Grinder, interactableType.Grinder, Item("grinder_1", go));
            CoffeeGrinder grinder = Function<CoffeeGrinder>(machine, MachineType.Grinder, 10f);
            grinder.hasFixInputContainer = true;
            grinder.inputCup = NewContainer(SceneKit.New("GrinderHopper", go.transform), interactableType.container, Container.ContainerType.Grinder,
                500f, new[] { Items.Get(Items.Beans) }, null);
            grinder.inputCup.canPickedUp = false;
            grinder.inputCup.transform.localPosition = new Vector3(0f, 0.55f, -0.1f);
            grinder.grindCoffees = new List<InventoryItem> { Items.Get(Items.Grounds[0]), Items.Get(Items.Grounds[1]), Items.Get(Items.Grounds[2]) };
            grinder.depletedCoffee = Items.Get(Items.Depleted);
            grinder.slots = new[] { Slot(grinder, "GrinderOutputSlot", SlotType.output, new Vector3(0f, 0.1f, -0.35f), Container.ContainerType.Spout) };
            grinder.grindSizeText = SceneKit.Label("GrindSize", go.transform, "1");
            grinder.machineLCD = new[] { Lcd(go, "GrinderLcd") };
            Button(go, "GrinderButton", new Vector3(0.25f, 0.3f, -0.3f), grinder.RunMachine, 0);
            Button(go, "GrindSizeUp", new Vector3(0.25f, 0.45f, -0.3f), grinder.IncreaseGrindSize);
            Button(go, "GrindSizeDown", new Vector3(0.25f, 0.15f, -0.3f), grinder.DecreaseGrindSize);
            Wire(go);
        }

        // The espresso machine: portafilter on the input slot, cup on the output slot, a run button and a
        // double-dose button; its pour stream and dosage lever animate.
        static void BuildEspresso(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.EspressoMachine, interactableType.CoffeeMachine, Item("espressomachine_1", go));
            EspressoMachine espresso = Function<EspressoMachine>(machine, MachineType.EspressoMachine, 5f);
            espresso.recipeList = new List<MachineRecipe> { Recipe(Items.Espresso) };
            espresso.depletedCoffee = Items.Get(Items.Depleted);
            espresso.badQualityEspresso = Items.Get(Items.BadEspresso);
            espresso.water = Items.Get(Items.Water);
            espresso.slots = new[]
            {
                Slot(espresso, "EspressoInputSlot", SlotType.input, new Vector3(0f, 0.35f, -0.35f), Container.ContainerType.Spout, Container.ContainerType.Spout1Shot, Container.ContainerType.Spout2Shot),
                Slot(espresso, "EspressoOutputSlot", SlotType.output, new Vector3(0f, 0.05f, -0.35f), Container.ContainerType.Cup, Container.ContainerType.EspressoShot)
            };
            espresso.pourAnim = SceneKit.Add<EspressoGFXPourAnimation>("Pour", go.transform);
            espresso.pourAnim.pourEffects = SceneKit.Add<ParticleSystem>("PourEffects", espresso.pourAnim.transform).gameObject;
            espresso.dosageButtonAnim = SceneKit.Add<MachineButtonAnimation>("DoseLever", go.transform);
            espresso.machineAnimations = new MachineButtonAnimation[] { espresso.pourAnim };
            espresso.machineLCD = new[] { Lcd(go, "EspressoLcd") };
            Button(go, "EspressoButton", new Vector3(0.3f, 0.35f, -0.3f), espresso.RunMachine, 0);
            Button(go, "DoseButton", new Vector3(0.3f, 0.15f, -0.3f), espresso.SetDosage);
            Wire(go);
        }

        // The overlay's container views: one fill bar each to copy per fill, and a blank sprite per container type.
        static void BuildOverlay(UIOverlayController ui)
        {
            ui.sliderBGImages = new Sprite[24];
            ui.sliderFillImages = new Sprite[24];
            for (int i = 0; i < ui.sliderBGImages.Length; i++)
            {
                ui.sliderBGImages[i] = new Sprite();
                ui.sliderFillImages[i] = new Sprite();
            }
            // The hand-machine prompt: what a press does and the press key, beside its completion slider.
            ui.pressE_InteractInfoText.AddComponent<TextMeshProUGUI>();
            ui.pressE_Text.AddComponent<TextMeshProUGUI>().text = "E";
            ui.e_InteractSlider.maxValue = 100f;
            ui.fillSliderList = new List<GameObject> { FillBar("CupFill", ui.cupOverviewFillParent) };
            ui.pickedCupFillList = new List<GameObject> { FillBar("PickedFill", ui.pickedCupFillParent) };
            ui.targetCupFillList = new List<GameObject> { FillBar("TargetFill", ui.targetCupFillParent) };
        }

        static GameObject FillBar(string name, Transform parent)
        {
            UnityEngine.UI.Slider bar = SceneKit.Add<UnityEngine.UI.Slider>(name, parent, false);
            SceneKit.Wire(bar.gameObject.AddComponent<FillSlider>());
            return bar.gameObject;
        }

        // ---- The kit ----

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject prefab = SceneKit.Prefab(name, build);
            Engine.RegisterPrefab(name, prefab);
            SpawnManager spawn = Object.FindObjectOfType<SpawnManager>();
            List<GameObject> spawnable = new List<GameObject>(spawn.spawnableObjects ?? new GameObject[0]) { prefab };
            spawn.spawnableObjects = spawnable.ToArray();
            return prefab;
        }

        // A copy of a registered prefab standing in the cafe from the start; a new game gives it an id, a loaded
        // one replaces it with the saved copy.
        public static GameObject Place(string prefab, Vector3 position, Quaternion rotation = default)
        {
            SpawnManager spawn = Object.FindObjectOfType<SpawnManager>();
            GameObject copy = Object.Instantiate(Array.FindLast(spawn.spawnableObjects, p => p.name == prefab), position,
                rotation == default ? Quaternion.identity : rotation);
            copy.name = prefab;
            spawn.preSpawnedItems.Add(copy.GetComponent<InteractableItem>());
            return copy;
        }

        // The shop/cargo entry of a machine or item: its InventoryItem (the shop's where it sells it), pointing at the
        // prefab, found by identifier through SaveSystem.GetInventoryItemByIdn.
        public static InventoryItem Item(string identifier, GameObject prefab)
        {
            InventoryItem item = Recipes.Item(Object.FindObjectOfType<SaveSystem>(), identifier);
            item.itemDisc = "";
            item.category = itemCategory.CoffeeMachines;
            item.itemImage = new Sprite();
            item.itemPrefab = prefab;
            if (item.buildigData != null)
            {
                item.buildigData.spawnPrefab = prefab;
            }
            return item;
        }

        public static BaseMachine Root(GameObject go, MachineType machineType, interactableType type, InventoryItem item)
        {
            BaseMachine machine = Interactable<BaseMachine>(go, type, new Vector3(0.5f, 0.6f, 0.3f));
            machine.GetComponent<BoxCollider>().center = new Vector3(0f, 0.3f, 0.1f);
            machine.machineType = machineType;
            machine.correspodingItem = item;
            machine.itemPickTime = 0.5f;
            machine.electricSwitch = go.AddComponent<ElectricSwitch>();
            return machine;
        }

        // A carried machine around its container; manual machines are worked by presses in interaction mode.
        public static BaseHandMachine HandRoot(GameObject go, MachineType machineType, InventoryItem item, bool manual, Container.ContainerType containerType, params InventoryItem[] accepted)
        {
            BaseHandMachine machine = Interactable<BaseHandMachine>(go, interactableType.HandMachine, new Vector3(0.15f, 0.25f, 0.15f));
            machine.machineType = machineType;
            machine.correspodingItem = item;
            machine.canPickedUp = true;
            machine.isManuel = manual;
            machine.electricSwitch = manual ? null : go.AddComponent<ElectricSwitch>();
            machine.machineContainer = NewContainer(SceneKit.New("MachineContainer", go.transform), interactableType.container, containerType, 250f, accepted, null);
            machine.machineContainer.canPickedUp = false;
            machine.machineContainer.GetComponent<BoxCollider>().enabled = false;
            return machine;
        }

        public static T Function<T>(InteractableItem root, MachineType type, float power) where T : MachineFunction
        {
            // A hand machine carries its functions on its root, where the code looks for them on the held item.
            T function = root is BaseHandMachine ? root.gameObject.AddComponent<T>() : SceneKit.Add<T>(typeof(T).Name, root.transform);
            function.functionType = type;
            function.machinePower = power;
            if (root is BaseMachine machine)
            {
                machine.machineFunctions = new List<MachineFunction>(machine.machineFunctions ?? new MachineFunction[0]) { function }.ToArray();
            }
            else if (root is BaseHandMachine hand)
            {
                hand.machineFunctions = new List<MachineFunction>(hand.machineFunctions ?? new MachineFunction[0]) { function }.ToArray();
            }
            return function;
        }

        public static MachineSlot Slot(MachineFunction function, string name, SlotType type, Vector3 position, params Container.ContainerType[] accepts)
        {
            MachineSlot slot = SceneKit.Add<MachineSlot>(name, function.transform.parent);
            slot.transform.localPosition = position;
            slot.GetComponent<BoxCollider>().size = new Vector3(0.15f, 0.15f, 0.15f);
            slot.tag = "Interactable";
            slot.gameObject.layer = SlotLayer;
            slot._type = interactableType.machineSlot;
            slot.maxStackCount = 1;
            slot.type = type;
            slot.slotTypes = new List<Container.ContainerType>(accepts);
            slot.objectPlacePosition = SceneKit.New("PlacePosition", slot.transform).transform;
            return slot;
        }

        // A button whose event calls the action, wired as the inspector wires it (copies call their own machine).
        public static MachineButton Button(GameObject root, string name, Vector3 position, UnityAction action)
        {
            MachineButton button = NewButton(root, name, position);
            UnityEventTools.AddPersistentListener(button.buttonEvent, action);
            return button;
        }

        public static MachineButton Button(GameObject root, string name, Vector3 position, UnityAction<int> action, int argument)
        {
            MachineButton button = NewButton(root, name, position);
            UnityEventTools.AddIntPersistentListener(button.buttonEvent, action, argument);
            return button;
        }

        static MachineButton NewButton(GameObject root, string name, Vector3 position)
        {
            MachineButton button = SceneKit.Add<MachineButton>(name, root.transform);
            button.transform.localPosition = position;
            button.GetComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
            button.tag = "Interactable";
            button.gameObject.layer = SlotLayer;
            button._type = interactableType.machineButton;
            button.buttonEvent = new UnityEvent();
            return button;
        }

        public static TMP_Text Lcd(GameObject root, string name)
        {
            return SceneKit.Label(name, root.transform);
        }

        // A container: a cup, jug, bag or a machine's own; pickable unless a machine holds it.
        public static Container NewContainer(GameObject go, interactableType type, Container.ContainerType containerType, float capacity, InventoryItem[] accepted, InventoryItem item)
        {
            Container container = Interactable<Container>(go, type, new Vector3(0.1f, 0.15f, 0.1f));
            container._containerType = containerType;
            container.cupCapacity = capacity;
            container.acceptedItems = accepted;
            container.canPickedUp = true;
            container.correspodingItem = item;
            if (item != null)
            {
                item.itemPrefab = go;
            }
            return container;
        }

        // A recipe asset making one item.
        public static MachineRecipe Recipe(string output)
        {
            MachineRecipe recipe = ScriptableObject.CreateInstance<MachineRecipe>();
            recipe.name = output;
            recipe.outputItem = Items.Get(output);
            recipe.baseQuality = 50;
            recipe.craftingTime = 1f;
            recipe.inputItem = new RecipeItemSet[0];
            return recipe;
        }

        // Sets what the inspector would for the prefab's game components (placeholders, sound, the scene's managers).
        public static void Wire(GameObject go)
        {
            foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!(c is HighlightPlus.HighlightEffect))
                {
                    SceneKit.Wire(c);
                }
            }
        }

        static T Interactable<T>(GameObject go, interactableType type, Vector3 size) where T : InteractableItem
        {
            T item = go.GetComponent<T>() ?? go.AddComponent<T>();
            // It stands on its pivot, which is just inside it (1 cm up), so a look at the pivot meets it.
            BoxCollider body = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
            body.size = size;
            body.center = new Vector3(0f, size.y / 2f - 0.01f, 0f);
            go.tag = "Interactable";
            go.layer = InteractableLayer;
            if (go.GetComponent<AudioSource>() == null)
            {
                go.AddComponent<AudioSource>();
            }
            if (go.GetComponent<Photon.Pun.PhotonView>() == null)
            {
                go.AddComponent<Photon.Pun.PhotonView>();
            }
            item._type = type;
            return item;
        }
    }
}
