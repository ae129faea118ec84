// The player's props in the game scene, built as the scene file and prefabs would hold them: counters
// and a shelf to put things on, a cup holder per cup size, a milk carton, a faucet, a chair, the tool
// wheel and what the inventory hands out; and what the player prefab holds for placing and its tools.
using System.Collections.Generic;
using System.Linq;
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Props
    {
        // The layer a held item's colliders move to (InteractableItem.SetLayer), which the player's rays skip.
        const int HeldLayer = 29;
        static readonly int Interactable = LayerMask.NameToLayer("Interactable");
        static readonly string[] CupSizes = { "short", "tall", "grande", "venti" };

        // The items the props are and hold (the coffee item set lives with the machines; these are the props' own).
        static readonly Dictionary<string, InventoryItem> s_items = new Dictionary<string, InventoryItem>();

        public static InventoryItem Item(string id)
        {
            return s_items[id];
        }

        // What the player prefab holds for aiming, holding and placing: the rays' layers and the placing ghost, the tools.
        public static void BuildHands(GameObject player)
        {
            // The aiming ray also finds what stays on the held layer once put into a machine slot (which does not
            // restore its layer); the held item itself it skips by name (InteractionController).
            player.GetComponent<InteractionController>().interactionLayers = ~(1 << 2);
            PickupManager hands = player.GetComponent<PickupManager>();
            hands.hitMask = ~(1 << HeldLayer | 1 << 2);
            GameObject ghost = SceneKit.New("DummyPlaceObject", player.transform, false);
            BoxCollider box = ghost.AddComponent<BoxCollider>();
            box.isTrigger = true;
            ghost.AddComponent<Rigidbody>().isKinematic = true;
            ghost.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")) };
            hands.dummyPlaceObject = ghost.AddComponent<BuildingGhost>();
            hands.dummyPlaceObject._buildType = BuildingGhost.buildType.placeable;
            hands.dummyPlaceObject.canPlaceMat = new Material(Shader.Find("Standard"));
            hands.dummyPlaceObject.cantPlaceMat = new Material(Shader.Find("Standard"));
            hands.dummyPlaceObject.rotateAxis = BuildingGhost.RotateAxis.Y;

            // The tools in the hand, put away at the start; the marker wears down as it writes. A cup
            // being written on sits in the hold place of its size.
            UtilityController tools = player.GetComponent<UtilityController>();
            tools.broomObject = SceneKit.New("Broom", player.transform, false);
            tools.paintRollerObject = SceneKit.New("PaintRoller", player.transform, false);
            tools.garbageBagObject = SceneKit.New("GarbageBag", player.transform, false);
            tools.freshSprayObject = SceneKit.New("FreshSpray", player.transform, false);
            tools.clubObject = SceneKit.New("Club", player.transform, false);
            tools.markerObject = SceneKit.New("Marker", player.transform, false);
            tools.markerObject.AddComponent<Marker>();
            tools.hotCoffeeHoldObjects = CupSizes.Select(size => SceneKit.New("HotCupHold_" + size, player.transform)).ToArray();
            tools.iceCoffeeHoldObjects = CupSizes.Select(size => SceneKit.New("IceCupHold_" + size, player.transform)).ToArray();
        }

        public static void Build(Transform canvas)
        {
            s_items.Clear();
            InventoryItem milk = NewItem("milk", interactableType.default_, false);
            milk.fillColor = new Color32(250, 250, 245, 255);
            InventoryItem water = NewItem("water", interactableType.default_, false);
            water.fillColor = new Color32(180, 220, 255, 255);
            InventoryItem[] liquids = { milk, water };

            List<GameObject> prefabs = new List<GameObject>();
            List<InteractableItem> placed = new List<InteractableItem>();
            Transform props = SceneKit.New("Props").transform;

            // The counter at the player's right and the back counter at the left; both take what is put on them.
            Surface("Counter", props, new Vector3(2.5f, 0.45f, 0f), new Vector3(0.8f, 0.9f, 3f), "Placeable");
            SceneKit.New("CounterTop", props).transform.position = new Vector3(2.5f, 0.9f, 0f);
            Surface("BackCounter", props, new Vector3(-2.5f, 0.45f, 0f), new Vector3(0.8f, 0.9f, 1f), "Placeable");
            SceneKit.New("BackCounterTop", props).transform.position = new Vector3(-2.5f, 0.9f, 0f);

            // A cup holder per size, each handing out cups of its size from the warehouse's stock.
            List<CupHolder> holders = new List<CupHolder>();
            for (int i = 0; i < CupSizes.Length; i++)
            {
                string size = CupSizes[i];
                InventoryItem cupItem = NewItem(size + "cup", interactableType.cup, false);
                GameObject cup = SceneKit.Prefab(Capital(size) + "Cup", go =>
                {
                    Container c = Prop<Container>(go, interactableType.cup, new Vector3(0.1f, 0.15f, 0.1f), cupItem);
                    c._containerType = Container.ContainerType.Cup;
                    c.cupSize = (CupSize)i;
                    c.cupCapacity = 150f + 100f * i;
                    c.acceptedItems = liquids;
                });
                cupItem.itemPrefab = cup;
                prefabs.Add(cup);
                CupHolder holder = Prop<CupHolder>(SceneKit.New("CupHolder" + Capital(size), props, false), interactableType.CupHolder, new Vector3(0.15f, 0.3f, 0.15f), null);
                holder.transform.position = new Vector3(2.5f, 0.9f, 1.4f - 0.25f * i);
                holder.isInteractable = true;
                holder.cupSize = (CupSize)i;
                holder.cupPrefab = cup;
                holder.gfxObjects = Enumerable.Range(0, 5).Select(n => SceneKit.New("Cups" + n, holder.transform)).ToArray();
                holder.gameObject.SetActive(true);
                holders.Add(holder);
                placed.Add(holder);
            }
            Object.FindObjectOfType<SaveSystem>().manuelCupHolderInit = holders.ToArray();
            // The stock room's shelf the cup holders' stock sits on (the warehouse's capacity).
            WarehouseShelf stock = Prop<WarehouseShelf>(SceneKit.New("StockShelf", props, false), interactableType.WarehouseShelf, new Vector3(1f, 2f, 0.5f), null);
            stock.transform.position = new Vector3(-8f, 1f, 8f);
            stock.boxes = Enumerable.Range(0, 4).Select(n => SceneKit.New("Box" + n, stock.transform, false)).ToArray();
            stock.gameObject.SetActive(true);
            Object.FindObjectOfType<WarehouseController>().storageShelfs.Add(stock);
            placed.Add(stock);
            // The tablet's stock page lists what is in stock, a row each.
            canvas.Find("CafeCanvasController/Tab4/StockUI").GetComponent<StockUIController>().stockUIPrefab = SceneKit.Prefab("StockUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                SceneKit.Wire(go.AddComponent<StockUIItem>());
            });
            // A tall cup already out on the counter.
            GameObject onCounter = Object.Instantiate(Item("tallcup").itemPrefab, new Vector3(2.5f, 0.9f, 0.3f), Quaternion.identity);
            onCounter.name = "Cup";
            placed.Add(onCounter.GetComponent<InteractableItem>());

            // A milk carton on the counter, full.
            InventoryItem cartonItem = NewItem("milk_carton", interactableType.container, false);
            GameObject cartonPrefab = SceneKit.Prefab("MilkCarton", go => Carton(go, cartonItem, liquids));
            cartonItem.itemPrefab = cartonPrefab;
            prefabs.Add(cartonPrefab);
            GameObject carton = SceneKit.New("MilkCarton", props, false);
            carton.transform.position = new Vector3(2.5f, 0.9f, -0.6f);
            Carton(carton, cartonItem, liquids).fillList.Add(new CupFill(milk, 1000f, 5f));
            carton.SetActive(true);
            placed.Add(carton.GetComponent<InteractableItem>());

            // The faucet at the sink, an endless source of water.
            Faucet faucet = Prop<Faucet>(SceneKit.New("Faucet", props, false), interactableType.container, new Vector3(0.1f, 0.3f, 0.1f), null);
            faucet.transform.position = new Vector3(2.5f, 0.9f, -1.2f);
            faucet._containerType = Container.ContainerType.Faucet;
            faucet.isInfiniteFill = true;
            faucet.isInteractable = true;
            faucet.acceptedItems = new[] { water };
            faucet.fillList.Add(new CupFill(water, 1000f, 20f));
            faucet.gameObject.AddComponent<MouseoverInfo>().mouseoverName = "faucet_name";
            faucet.gameObject.SetActive(true);

            // A shelf on the back counter with two places for cups and cartons; it can be moved, and stored and placed
            // again through its ghost.
            InventoryItem shelfItem = NewItem("wall_shelf", interactableType.ItemShelf, true);
            shelfItem.category = itemCategory.Shelves;
            shelfItem._shopItemData = ScriptableObject.CreateInstance<ShopItemData>();
            shelfItem._shopItemData.price = 60f;
            shelfItem._shopItemData.inventoryItem = shelfItem;
            shelfItem.buildigData = ScriptableObject.CreateInstance<BuildingGhostData>();
            shelfItem.buildigData.ghostPrefab = SceneKit.Prefab("WallShelfGhost", go =>
            {
                BoxCollider box = go.AddComponent<BoxCollider>();
                box.size = new Vector3(0.8f, 0.1f, 0.4f);
                box.isTrigger = true;
                go.AddComponent<Rigidbody>().isKinematic = true;
                go.AddComponent<BuildingGhost>()._buildType = BuildingGhost.buildType.placeable;
            });
            GameObject shelfPrefab = SceneKit.Prefab("WallShelf", go => Shelf(go, shelfItem));
            shelfItem.itemPrefab = shelfPrefab;
            shelfItem.buildigData.spawnPrefab = shelfPrefab;
            prefabs.Add(shelfPrefab);
            GameObject shelf = SceneKit.New("Shelf", props, false);
            shelf.transform.position = new Vector3(-2.5f, 0.9f, 0f);
            placed.Add(Shelf(shelf, shelfItem));
            shelf.SetActive(true);

            // A chair by the window: a building item, placed through its ghost.
            InventoryItem chairItem = NewItem("chair", interactableType.chair, true);
            chairItem.category = itemCategory.Decoration;
            chairItem._shopItemData = ScriptableObject.CreateInstance<ShopItemData>();
            chairItem._shopItemData.shopItemType = ShopItemType.Decoration;
            chairItem._shopItemData.price = 40f;
            chairItem._shopItemData.inventoryItem = chairItem;
            chairItem.buildigData = ScriptableObject.CreateInstance<BuildingGhostData>();
            chairItem.buildigData.ghostPrefab = SceneKit.Prefab("ChairGhost", go =>
            {
                go.AddComponent<BoxCollider>().isTrigger = true;
                go.AddComponent<Rigidbody>().isKinematic = true;
                go.AddComponent<BuildingGhost>()._buildType = BuildingGhost.buildType.ground;
            });
            GameObject chairPrefab = SceneKit.Prefab("Chair", go => Chair(go, chairItem));
            chairItem.itemPrefab = chairPrefab;
            chairItem.buildigData.spawnPrefab = chairPrefab;
            prefabs.Add(chairPrefab);
            GameObject chair = SceneKit.New("Chair", props, false);
            chair.transform.position = new Vector3(-1.5f, 0f, 1.5f);
            placed.Add(Chair(chair, chairItem));
            chair.SetActive(true);
            SceneKit.New("ChairSpot", props).transform.position = chair.transform.position;

            // What an entry taken from the inventory comes into the hand as: a box carrying the item and its build data.
            Object.FindObjectOfType<InventoryManager>().pickPrefab = SceneKit.Prefab("InventoryPick", go =>
            {
                CargoObject box = Prop<CargoObject>(go, interactableType.CargoBox, new Vector3(0.4f, 0.4f, 0.4f), null);
                box.isBuildItem = true;
                box.canPickedUp = true;
            });

            SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
            spawner.spawnableObjects = (spawner.spawnableObjects ?? new GameObject[0]).Concat(prefabs).ToArray();
            spawner.preSpawnedItems.AddRange(placed);

            BuildOverlay(Object.FindObjectOfType<UIOverlayController>());
            BuildToolWheel(Object.FindObjectOfType<RadialMenuController>());
            Object.FindObjectOfType<SoundSystem>().markerSounds = Enumerable.Range(0, 3).Select(n => AudioClip.Create("marker" + n, 4410, 1, 44100, false)).ToArray();
        }

        // The tool wheel (space): a button a tool and the inventory's; with a cup in hand, the name-writing
        // wheel with the marker.
        static void BuildToolWheel(RadialMenuController wheel)
        {
            wheel.mainUI = SceneKit.New("RadialMainUI", wheel.transform, false);
            SceneKit.Button("BroomButton", wheel.mainUI.transform, wheel.BroomAction);
            SceneKit.Button("PaintRollerButton", wheel.mainUI.transform, wheel.PaintRollerAction);
            SceneKit.Button("GarbageBagButton", wheel.mainUI.transform, wheel.GarbageBinAction);
            SceneKit.Button("FreshSprayButton", wheel.mainUI.transform, wheel.FreshSprayAction);
            SceneKit.Button("ClubButton", wheel.mainUI.transform, wheel.ClubAction);
            SceneKit.Button("InventoryButton", wheel.mainUI.transform, wheel.InventoryAction);
            wheel.nameWritingUI = SceneKit.New("NameWritingUI", wheel.transform, false);
            SceneKit.Add<Button>("MarkerButton", wheel.nameWritingUI.transform).onClick.AddListener(() => wheel.Action_MarkerFromRadial(true));
        }

        // The item overlay's panels and art: a placeholder per container type and one fill row to copy.
        static void BuildOverlay(UIOverlayController overlay)
        {
            // The pour panel, the held cup's panel and the build prompt start hidden.
            overlay.transferOverlayObject = SceneKit.New("transferOverlayObject", overlay.transform, false);
            overlay.cupItem = SceneKit.New("cupItem", overlay.transform, false);
            overlay.buildOverlay = SceneKit.New("buildOverlay", overlay.transform, false);
            overlay.sliderBGImages = Enumerable.Range(0, 21).Select(n => new Sprite()).ToArray();
            overlay.sliderFillImages = Enumerable.Range(0, 21).Select(n => new Sprite()).ToArray();
            overlay.fillSliderList = new List<GameObject> { FillRow("FillRow", overlay.transform) };
            overlay.pickedCupFillList = new List<GameObject> { FillRow("PickedFillRow", overlay.transform) };
            overlay.targetCupFillList = new List<GameObject> { FillRow("TargetFillRow", overlay.transform) };
        }

        static GameObject FillRow(string name, Transform parent)
        {
            Slider slider = SceneKit.Add<Slider>(name, parent, false);
            FillSlider row = slider.gameObject.AddComponent<FillSlider>();
            SceneKit.Wire(row);
            return row.gameObject;
        }

        static ItemStorage Shelf(GameObject go, InventoryItem item)
        {
            ItemStorage shelf = Prop<ItemStorage>(go, interactableType.ItemShelf, new Vector3(0.8f, 0.1f, 0.4f), item);
            shelf.isInteractable = true;
            ItemStorageSlot[] slots = new ItemStorageSlot[2];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = SceneKit.Add<ItemStorageSlot>("Slot" + i, go.transform);
                slots[i].transform.localPosition = new Vector3(-0.2f + 0.4f * i, 0.1f, 0f);
            }
            typeof(ItemStorage).GetField("storageSlots", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(shelf, slots);
            return shelf;
        }

        static Chair Chair(GameObject go, InventoryItem item)
        {
            Chair chair = Prop<Chair>(go, interactableType.chair, new Vector3(0.5f, 0.9f, 0.5f), item);
            chair.isInteractable = true;
            chair.isBuildItem = true;
            chair.ghostData = item.buildigData;
            chair.colliderObjects = new GameObject[0];
            chair.targetPositions = go.AddComponent<TargetPositions>();
            chair.targetPositions.targetPositionType = TargetPositions.TargetPositionType.ChairTargetPos;
            chair.playerInteractionPoint = SceneKit.New("PlayerInteractionPoint", go.transform);
            chair.customerInteractionPoint = SceneKit.New("CustomerInteractionPoint", go.transform);
            chair.customerInteractionPoint.transform.localPosition = new Vector3(0f, 0.1f, 0f);
            SphereCollider seat = chair.customerInteractionPoint.AddComponent<SphereCollider>();
            seat.isTrigger = true;
            seat.radius = 0.3f;
            return chair;
        }

        // A milk carton takes only milk.
        static Container Carton(GameObject go, InventoryItem item, InventoryItem[] liquids)
        {
            Container c = Prop<Container>(go, interactableType.container, new Vector3(0.1f, 0.25f, 0.1f), item);
            c._containerType = Container.ContainerType.Milk;
            c.cupCapacity = 1000f;
            c.acceptedItems = new[] { liquids[0] };
            return c;
        }

        // An interactable (its object still inactive, so it wakes with its fields set): its component, a box collider on the interactable layer, the highlight, its item.
        static T Prop<T>(GameObject go, interactableType type, Vector3 size, InventoryItem item) where T : InteractableItem
        {
            go.tag = "Interactable";
            go.layer = Interactable;
            // The object stands on its pivot.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
            go.AddComponent<HighlightEffect>();
            T prop = go.AddComponent<T>();
            prop._type = type;
            prop.correspodingItem = item;
            prop.canPickedUp = item != null;
            prop.isInteractable = item != null;
            prop.colliderObjects = new[] { go };
            return prop;
        }

        static void Surface(string name, Transform parent, Vector3 position, Vector3 size, string tag)
        {
            GameObject go = SceneKit.New(name, parent);
            go.tag = tag;
            go.transform.position = position;
            go.AddComponent<BoxCollider>().size = size;
        }

        // The game's item of that identifier (made when the item data holds none yet), as a prop's item.
        static InventoryItem NewItem(string id, interactableType type, bool storable)
        {
            InventoryItem item = Recipes.Item(Object.FindObjectOfType<SaveSystem>(), id);
            item.itemtype = type;
            item.isStorable = storable;
            s_items[id] = item;
            return item;
        }

        static string Capital(string s)
        {
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
