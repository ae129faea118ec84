// The machine counter: the prefabs of its machines as their prefab files hold them (the milk wand and its jug, ice
// maker and scoop, syrup, drip machine, dripper and filter, blender and its jug, kettle and stove), placed on it
// as a new cafe holds them; built with the machine kit (play/Machines.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using static Play.Machines;

namespace Play
{
    public static class MachineCounter
    {
        public const string MilkWand = "MilkWand_lvl1", MilkJug = "MilkJug", IceMaker = "IceMaker_lvl1",
            IceScoop = "IceScoop", GroundsBag = "GroundCoffeeBag", SyrupBottle = "SyrupBottle", DripMachine = "FilterCoffeeMachine_lvl1", Dripper = "Dripper",
            CoffeeFilter = "CoffeeFilter", Blender = "Blender_lvl1", BlenderJug = "BlenderJug", Kettle = "Kettle_lvl1", Stove = "Stove_lvl1";

        public const string Syrup = "syrup_vanilla", FilterCoffee = "coffee_filtercoffee", Frappe = "frappe";

        // The coffee items by identifier (the item data's, else made here).
        static readonly string[] Grounds = { "groundcoffee_fine", "groundcoffee_medium", "groundcoffee_coarse" };
        const string Milk = "milk", SteamedMilk = "steamedmilk", Froth = "milkfoam", Water = "water", Ice = "ice", Espresso = "espresso",
            Depleted = "depleted_coffee";
        static SaveSystem s_save;

        static InventoryItem Get(string idn) => Recipes.Item(s_save, idn);

        // A copy standing in the cafe from the start, facing the room.
        static GameObject Place(string prefab, Vector3 position) => Machines.Place(prefab, position, Quaternion.Euler(0f, 180f, 0f));

        public static void Build()
        {
            s_save = Object.FindObjectOfType<SaveSystem>();
            InventoryItem syrup = Get(Syrup);
            InventoryItem filterCoffee = Get(FilterCoffee);
            InventoryItem[] milks = { Get(Milk), Get(SteamedMilk), Get(Froth) };
            // Cups take every drink and what goes into one.
            InventoryItem[] drinks = { Get(Espresso), Get(Milk), Get(SteamedMilk), Get(Froth), Get(Water), Get(Ice), syrup, filterCoffee, Get(Frappe) };
            foreach (Container cup in Object.FindObjectOfType<SpawnManager>().spawnableObjects.Select(p => p.GetComponent<Container>())
                .Concat(Object.FindObjectsOfType<Container>()).Where(c => c != null && c._containerType == Container.ContainerType.Cup))
            {
                cup.acceptedItems = cup.acceptedItems.Union(drinks).ToArray();
            }

            Prefab(MilkJug, go => NewContainer(go, interactableType.container, Container.ContainerType.MilkJug, 350f, milks, Item("milkjug", go)));
            Prefab(GroundsBag, go => NewContainer(go, interactableType.container, Container.ContainerType.Coffeebag, 500f, Grounds.Select(Get).ToArray(), Item("groundcoffee_bag", go)));
            Prefab(IceScoop, go => NewContainer(go, interactableType.container, Container.ContainerType.Scoop, 50f, new[] { Get(Ice) }, Item("icescoop", go)));
            Prefab(CoffeeFilter, go => NewContainer(go, interactableType.container, Container.ContainerType.CoffeeFilter, 30f, drinks, Item("coffeefilter", go)));
            Prefab(BlenderJug, go => NewContainer(go, interactableType.container, Container.ContainerType.Mixer, 600f, drinks, Item("blenderjug", go)));
            Prefab(SyrupBottle, go =>
            {
                Syrup bottle = Fixture<Syrup>(go, interactableType.container);
                NewContainer(go, interactableType.container, Container.ContainerType.Syrup, 500f, new[] { syrup }, Item("syrupbottle", go));
                bottle.canPickedUp = true;
                Wire(go);
            });
            Prefab(MilkWand, BuildMilkWand);
            Prefab(IceMaker, BuildIceMaker);
            Prefab(DripMachine, go => BuildDripMachine(go, filterCoffee));
            Prefab(Dripper, go =>
            {
                DripperBrewer dripper = Fixture<DripperBrewer>(go, interactableType.default_);
                dripper.correspodingItem = Item("dripper", go);
                dripper.maxStackCount = 1;
                dripper.pos = SceneKit.New("FilterPosition", go.transform).transform;
                dripper.pos.localPosition = new Vector3(0f, 0.1f, 0f);
                Wire(go);
            });
            Prefab(Blender, BuildBlender);
            Prefab(Kettle, BuildKettle);
            Prefab(Stove, BuildStove);

            // The machine counter behind the player: milk and ice on the left, filter coffee and the blender in the
            // middle, the stove and kettle on the right. Machines stand on it, facing the room; its top's free end (MachineCounterTop) takes what is put down.
            GameObject counter = SceneKit.New("MachineCounter");
            counter.tag = "Placeable";
            counter.AddComponent<BoxCollider>().size = new Vector3(6.2f, 0.9f, 0.8f);
            counter.transform.position = new Vector3(0.9f, 0.45f, -2.5f);
            SceneKit.New("MachineCounterTop", counter.transform).transform.position = new Vector3(-1.9f, 0.9f, -2.3f);
            const float machine = 1.2f, item = 1.03f;
            Place(MilkWand, new Vector3(-1.2f, machine, -2.6f));
            Place(MilkJug, new Vector3(-0.75f, item, -2.3f)).GetComponent<Container>().AddFill(new CupFill(Get(Milk), 200f, 5f));
            Place(IceMaker, new Vector3(-0.3f, machine, -2.6f));
            Place(IceScoop, new Vector3(0.15f, item, -2.3f));
            Place(SyrupBottle, new Vector3(0.5f, item, -2.3f)).GetComponent<Container>().AddFill(new CupFill(syrup, 500f, 25f));
            Place(DripMachine, new Vector3(1f, machine, -2.6f));
            Place(Dripper, new Vector3(1.5f, item, -2.3f));
            Place(CoffeeFilter, new Vector3(1.85f, item, -2.3f));
            Place(Blender, new Vector3(2.3f, machine, -2.6f));
            Place(BlenderJug, new Vector3(2.75f, item, -2.3f));
            Place(Stove, new Vector3(3.2f, machine, -2.6f));
            Place(Kettle, new Vector3(3.6f, item, -2.3f)).GetComponent<BaseHandMachine>().machineContainer.AddFill(new CupFill(Get(Water), 200f, 20f));
            Place(GroundsBag, new Vector3(0.7f, item, -2.15f)).GetComponent<Container>().AddFill(new CupFill(Get(Grounds[1]), 250f, 25f));
        }

        // The steam wand: the jug goes on its slot (E steams, F froths), its button runs it; the handle and steam animate.
        static void BuildMilkWand(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.MilkFrother, interactableType.CoffeeMachine, Item("milkwand_1", go));
            MachineMilkWand wand = Function<MachineMilkWand>(machine, MachineType.MilkFrother, 1f);
            wand.frothItem = Get(Froth);
            wand.steamItem = Get(SteamedMilk);
            wand.steamPos = SceneKit.New("SteamPosition", go.transform).transform;
            wand.steamPos.localPosition = new Vector3(0f, -0.15f, -0.42f);
            wand.frothPos = SceneKit.New("FrothPosition", go.transform).transform;
            wand.frothPos.localPosition = new Vector3(0f, -0.1f, -0.42f);
            MilkWandSlot slot = Fixture<MilkWandSlot>(SceneKit.New("MilkWandSlot", go.transform), interactableType.MilkWand);
            slot.transform.localPosition = new Vector3(0f, -0.15f, -0.35f);
            slot.gameObject.layer = 17;
            slot.maxStackCount = 1;
            slot.type = SlotType.output;
            slot.slotTypes = new List<Container.ContainerType> { Container.ContainerType.MilkJug };
            slot.machine = wand;
            wand.milkWandSlot = wand.slot = slot;
            MilkWand animation = SceneKit.Add<MilkWand>("Wand", go.transform);
            animation.switchObject = SceneKit.New("WandHandle", animation.transform);
            animation.steamEffectFX = SceneKit.Add<ParticleSystem>("Steam", animation.transform).gameObject;
            animation.audioSource = go;
            wand.wandAnimation = animation;
            wand.machineLCD = new[] { Lcd(go, "MilkWandLcd") };
            Button(go, "MilkWandButton", new Vector3(0.15f, 0.1f, -0.2f), wand.RunMachine, 0);
            Wire(go);
        }

        // The ice maker fills its bin with ice at -20 while powered; the scoop takes it out (E with the scoop in hand).
        static void BuildIceMaker(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.IceMaker, interactableType.IceMaker, Item("icemaker_1", go));
            IceMaker ice = Function<IceMaker>(machine, MachineType.IceMaker, 20f);
            ice.recipeList = new List<MachineRecipe> { Recipe(Ice) };
            ice.hasFixTargetContainer = true;
            AnimatedContainer bin = Fixture<AnimatedContainer>(SceneKit.New("IceBin", go.transform), interactableType.container);
            ice.targetCup = NewContainer(bin.gameObject, interactableType.container, Container.ContainerType.MachineContainer, 1000f, new[] { Get(Ice) }, null);
            bin.canPickedUp = false;
            bin.transform.localPosition = new Vector3(-0.1f, -0.1f, -0.3f);
            ice.machineLCD = new[] { Lcd(go, "IceMakerLcd") };
            Button(go, "IceMakerButton", new Vector3(0.15f, 0.1f, -0.2f), ice.RunMachine, 0);
            Wire(go);
        }

        // The drip machine: grounds are poured into its basket, a cup goes under it; a run drips the filter coffee.
        static void BuildDripMachine(GameObject go, InventoryItem filterCoffee)
        {
            BaseMachine machine = Root(go, MachineType.FilterCoffeeMachine, interactableType.CoffeeMachine, Item("filtercoffeemachine_1", go));
            CoffeeDripMachine drip = Function<CoffeeDripMachine>(machine, MachineType.FilterCoffeeMachine, 2f);
            drip.hasFixInputContainer = true;
            // The basket holds one brew's grounds: 12.5 g, 200 ml of filter coffee (a tall cup's recipe).
            drip.inputCup = NewContainer(SceneKit.New("DripBasket", go.transform), interactableType.container, Container.ContainerType.Brewer, 12.5f,
                new[] { Get(Grounds[0]), Get(Grounds[1]), Get(Grounds[2]), Get(Depleted) }, null);
            drip.inputCup.canPickedUp = false;
            drip.inputCup.transform.localPosition = new Vector3(0f, 0.4f, 0f);
            MachineRecipe recipe = Recipe(FilterCoffee);
            recipe.inputItem = new[] { new RecipeItemSet { item = Get(Grounds[1]), amount = 12.5f } };
            drip.recipeList = new List<MachineRecipe> { recipe };
            drip.slots = new[] { Slot(drip, "DripOutputSlot", SlotType.output, new Vector3(0f, -0.2f, -0.3f), Container.ContainerType.Cup, Container.ContainerType.CoffeePot) };
            drip.machineLCD = new[] { Lcd(go, "DripLcd") };
            Button(go, "DripButton", new Vector3(0.15f, 0.1f, -0.2f), drip.RunMachine, 0);
            Wire(go);
        }

        // The blender: its jug on the slot, a run blends a recipe's mix into its mixer item.
        static void BuildBlender(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.Blender, interactableType.CoffeeMachine, Item("blender_1", go));
            BlenderFunction blender = Function<BlenderFunction>(machine, MachineType.Blender, 1f);
            blender.blenderRecipes = Object.FindObjectOfType<CafeController>().coffeeRecipeList.FindAll(r => r.isMixerNeeded && r.parentRecipe == null);
            blender.slots = new[] { Slot(blender, "BlenderSlot", SlotType.output, new Vector3(0f, 0.4f, 0f), Container.ContainerType.Mixer) };
            blender.machineLCD = new[] { Lcd(go, "BlenderLcd") };
            Button(go, "BlenderButton", new Vector3(0.15f, 0.1f, -0.2f), blender.RunMachine, 0);
            Wire(go);
        }

        // The kettle: water in its body, its button heats it to 100.
        static void BuildKettle(GameObject go)
        {
            BaseHandMachine kettle = HandRoot(go, MachineType.Kettle, Item("kettle_1", go), false, Container.ContainerType.Kettle, Get(Water));
            Kettle heat = Function<Kettle>(kettle, MachineType.Kettle, 5f);
            heat._baseHandMachine = kettle;
            Button(go, "KettleButton", new Vector3(0f, 0.3f, 0f), heat.RunHeatMachine);
            Wire(go);
        }

        // The stove: a pot, jug or kettle on its plate, its knob heats it and boils water off above 100.
        static void BuildStove(GameObject go)
        {
            BaseMachine machine = Root(go, MachineType.Kettle, interactableType.CoffeeMachine, Item("stove_1", go));
            ContainerHeater heater = Function<ContainerHeater>(machine, MachineType.Kettle, 5f);
            heater.slots = new[] { Slot(heater, "StovePlate", SlotType.output, new Vector3(0f, 0.4f, 0f), Container.ContainerType.CoffeePot, Container.ContainerType.MilkJug) };
            heater.machineLCD = new[] { Lcd(go, "StoveLcd") };
            Button(go, "StoveKnob", new Vector3(0.15f, 0.1f, -0.2f), heater.RunHeatMachine);
            Wire(go);
        }

        // ---- Kit helpers, as the machine kit (play/Machines.cs) names them ----

        // A container: a cup, jug, bag or a machine's own; pickable unless a machine holds it.
        static Container NewContainer(GameObject go, interactableType type, Container.ContainerType containerType, float capacity, InventoryItem[] accepted, InventoryItem item)
        {
            Container container = go.GetComponent<Container>() ?? Fixture<Container>(go, type);
            container._type = type;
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
        static MachineRecipe Recipe(string output)
        {
            MachineRecipe recipe = ScriptableObject.CreateInstance<MachineRecipe>();
            recipe.name = output;
            recipe.outputItem = Get(output);
            recipe.baseQuality = 50;
            recipe.craftingTime = 1f;
            recipe.inputItem = new RecipeItemSet[0];
            return recipe;
        }

        // An interactable that is no container: its body on the interactable layer, highlighted when looked at.
        static T Fixture<T>(GameObject go, interactableType type) where T : InteractableItem
        {
            if (go.GetComponent<HighlightPlus.HighlightEffect>() == null)
            {
                go.AddComponent<HighlightPlus.HighlightEffect>();
                go.AddComponent<BoxCollider>().size = new Vector3(0.15f, 0.25f, 0.15f);
                go.AddComponent<AudioSource>();
                go.AddComponent<Photon.Pun.PhotonView>();
            }
            go.tag = "Interactable";
            go.layer = 8;
            T item = go.GetComponent<T>() ?? go.AddComponent<T>();
            item._type = type;
            item.colliderObjects = new[] { go };
            return item;
        }
    }
}
