// The shop's data and the world it delivers into: the items the tablet sells (equipment, decoration, supplies) with
// their shop entries, the cargo truck, the boxes and packages it drops, the warehouse shelves, a storage shelf,
// a fridge, and the loans on offer.
using System.Collections.Generic;
using System.Linq;
using AchievementSystem;
using HighlightPlus;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Shop
    {
        public static void Build(Transform world, Transform canvas)
        {
            // The placed things a box or a shelf brings in, each spawned by name (the machines and the bag of beans are
            // the machine kit's, play/Machines.cs).
            SpawnManager spawn = Object.FindObjectOfType<SpawnManager>();
            GameObject cookie = Thing<InteractableItem>("Cookie", interactableType.Snack, i => i.canPickedUp = true);

            Achievement tutorial = GameData.Achievements()[0];
            InventoryItem espresso = Item("espressomachine_1", itemCategory.CoffeeMachines, 150f, 1, Placing(Machines.Espresso));
            InventoryItem grinder = Item("grinder_1", itemCategory.CoffeeMachines, 120f, 1, Placing(Machines.Grinder));
            grinder.achievementsToUnlock = new[] { tutorial };
            grinder._shopItemData.shopTabType = ShopTabType.Grinders;
            // The props' chair, sold on the decoration tab.
            InventoryItem seat = Props.Item("chair");
            seat.achievementsToUnlock = new Achievement[0];
            seat.itemDisc = "";
            seat._shopItemData.amount = 1;
            seat._shopItemData.TriggeredEvents = new List<AchievementEvent>();
            InventoryItem beans = Supply("coffee_beans_brasil_standard", 20f, 10, SupplyTabType.coffee, 0.5f);
            InventoryItem cookies = Supply("cookie", 10f, 5, SupplyTabType.food, 0.2f);
            cookies.itemPrefab = cookie;
            // A sauce offered once the tutorial is done, a delivery came and a day passed.
            InventoryItem sauce = Supply("chocolate_sauce", 15f, 5, SupplyTabType.syrup, 0.2f);
            // Short cups by the pack for the cup holder (the props' cup item).
            InventoryItem cups = Supply("shortcup", 10f, 50, SupplyTabType.cups, 0.02f);
            Achievement[] achievements = GameData.Achievements();
            sauce.achievementsToUnlock = new[] { "TutorialComplete", "Delivery", "DayOne" }.Select(n => achievements.First(a => a.name == n)).ToArray();
            cookie.GetComponent<InteractableItem>().correspodingItem = cookies;

            ShopTabController shop = canvas.gameObject.GetComponentInChildren<ShopTabController>(true);
            SupplyTabController supply = canvas.gameObject.GetComponentInChildren<SupplyTabController>(true);
            DecorationTabController decoration = canvas.gameObject.GetComponentInChildren<DecorationTabController>(true);
            shop.shopItemDatas = new[] { espresso._shopItemData, grinder._shopItemData };
            supply.supplyItemDatas = new[] { beans._shopItemData, cookies._shopItemData, sauce._shopItemData, cups._shopItemData };
            decoration.shopItemDatas = new[] { seat._shopItemData };
            Tablet.ShopTabs(shop, supply, decoration);

            // The cargo: the truck that drives off and back, the drop point, a box for equipment, a package for supplies.
            CargoManager cargo = Object.FindObjectOfType<CargoManager>();
            cargo.orderDeliverPosition = SceneKit.New("CargoDropPoint", world).transform;
            cargo.orderDeliverPosition.position = new Vector3(-1.5f, 0f, -1.2f);
            // A free spot of floor to set down what a box holds.
            SceneKit.New("MachineSpot", world).transform.position = new Vector3(1f, 0f, -1.3f);
            cargo.cargoTruckInitialPoint = SceneKit.New("CargoTruckStart", world);
            cargo.cargoTruckInitialPoint.transform.position = new Vector3(20f, 0f, 12f);
            cargo.cargoTruckPrefab = SceneKit.Prefab("CargoTruck", go =>
            {
                go.AddComponent<AudioSource>();
                CargoTruck truck = go.AddComponent<CargoTruck>();
                truck.startPosition = SceneKit.New("TruckStart", go.transform);
                truck.truckHorn = AudioClip.Create("TruckHorn", 44100, 1, 44100, false);
            });
            GameObject box = Thing<CargoObject>("CargoBox", interactableType.CargoBox, i => { i.canPickedUp = true; i.isBuildItem = true; });
            cargo.cargoBox = new[] { box };
            cargo.warehouseBox = Thing<WarehouseCargoItem>("WarehousePackage", interactableType.warehousePackage, i => i.canPickedUp = true);
            cargo.warehouseBox.GetComponent<BoxCollider>().size = Vector3.one * 0.6f;
            // The countdown bar that fades in while orders are on the way, three lines at most.
            CargoNotifyUI notify = Object.FindObjectOfType<CargoNotifyUI>();
            cargo.cargoNotifyBar = SceneKit.New("CargoNotifyBar", notify.transform);
            cargo.cargoNotifyBar.AddComponent<CanvasGroup>();
            notify.queueTexts = new TMPro.TMP_Text[3];
            for (int i = 0; i < notify.queueTexts.Length; i++)
            {
                notify.queueTexts[i] = SceneKit.Label("CargoQueue" + i, cargo.cargoNotifyBar.transform);
            }
            spawn.spawnableObjects = spawn.spawnableObjects.Concat(new[] { cookie, box, cargo.warehouseBox }).ToArray();

            // The warehouse: two more shelves of 25 each, with boxes that show how full it is.
            WarehouseController warehouse = Object.FindObjectOfType<WarehouseController>();
            for (int i = 0; i < 2; i++)
            {
                WarehouseShelf shelf = Placed<WarehouseShelf>("WarehouseShelf" + (i + 1), world, new Vector3(3.5f + 1.5f * i, 1f, -1f), interactableType.WarehouseShelf);
                shelf.boxes = new GameObject[4];
                for (int b = 0; b < shelf.boxes.Length; b++)
                {
                    shelf.boxes[b] = SceneKit.New("ShelfBox" + b, shelf.transform, false);
                }
                warehouse.storageShelfs.Add(shelf);
            }

            // A storage shelf for coffee beans and a sale fridge for snacks, four slots each; placed in the cafe,
            // they are spawned items with a prefab of their own, as a save brings them back.
            InventoryItem shelfItem = Item("storage_shelf", itemCategory.Shelves, 80f, 1, null);
            InventoryItem fridgeItem = Item("sale_fridge", itemCategory.Shelves, 200f, 1, null);
            ElectricSwitch power = Object.FindObjectOfType<ElectricSwitch>();
            // The fuse box on the wall, whose lever the player turns on; unpaid electricity turns it off.
            FuseBox fuses = Object.FindObjectOfType<FuseBox>();
            fuses.tag = "Interactable";
            fuses.gameObject.layer = LayerMask.NameToLayer("Interactable");
            fuses.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.6f, 0.2f);
            fuses.transform.position = new Vector3(3.5f, 1.3f, 1.5f);
            System.Action<GameObject> shelfBuild = go => Storage(Setup<ItemStorage>(go, interactableType.ItemShelf, i => i.correspodingItem = shelfItem), beans);
            System.Action<GameObject> fridgeBuild = go =>
            {
                Refrigerator fridge = Setup<Refrigerator>(go, interactableType.SaleFridge, i => i.correspodingItem = fridgeItem);
                fridge.electricSwitch = power;
                fridge.audioSource = go.AddComponent<AudioSource>();
                fridge.itemStorage = Storage(SceneKit.Add<ItemStorage>("FridgeShelves", go.transform), cookies);
            };
            shelfItem.itemPrefab = SceneKit.Prefab("StorageShelf", shelfBuild);
            fridgeItem.itemPrefab = SceneKit.Prefab("SaleFridge", fridgeBuild);
            spawn.preSpawnedItems.Add(Placed("StorageShelf", world, new Vector3(-3.45f, 1f, 0f), shelfBuild).GetComponent<ItemStorage>());
            spawn.preSpawnedItems.Add(Placed("SaleFridge", world, new Vector3(-3.45f, 1f, 1f), fridgeBuild).GetComponent<Refrigerator>());
            spawn.spawnableObjects = spawn.spawnableObjects.Concat(new[] { shelfItem.itemPrefab, fridgeItem.itemPrefab }).ToArray();

            // The row the storage menu fills, with its "take one" button.
            ItemStorageUIController storageUI = Object.FindObjectOfType<ItemStorageUIController>();
            ItemStorageUIItem row = GameScene.Game(SceneKit.Add<ItemStorageUIItem>("StorageRow", storageUI.transform, false));
            row.itemText = SceneKit.Label("StorageItemName", row.transform);
            row.amountText = SceneKit.Label("StorageItemAmount", row.transform);
            UnityEditor.Events.UnityEventTools.AddIntPersistentListener(SceneKit.Add<UnityEngine.UI.Button>("TakeOneButton", row.transform).onClick, row.ButtonAction, 1);
            storageUI.UIItems = new List<ItemStorageUIItem> { row };

            // The loans on offer: amount, days to pay it back.
            Object.FindObjectOfType<LoanManager>().loans = new List<Loan>
            {
                new Loan(1000, 5, true, false, 0), new Loan(2500, 10, true, false, 0), new Loan(5000, 20, true, false, 0)
            };

            Police(Object.FindObjectOfType<PoliceManager>(), world);

            // The tablet starts closed; the screen on the counter opens it.
            canvas.gameObject.GetComponentInChildren<CafeCanvasController>(true).gameObject.SetActive(false);
        }

        // The officer an unpaid bill brings: from the street to a spot inside, then out again.
        static void Police(PoliceManager police, Transform world)
        {
            police.spawnPos = SceneKit.New("PoliceSpawn", world).transform;
            police.spawnPos.position = new Vector3(8f, 0f, 10f);
            police.exitPos = SceneKit.New("PoliceExit", world).transform;
            police.exitPos.position = new Vector3(8f, 0f, 14f);
            police.targetPositions = new[] { SceneKit.Add<TargetPositions>("PoliceSpot", world) };
            police.targetPositions[0].transform.position = new Vector3(2f, 0f, 4.5f);
            police.policePrefab = new[]
            {
                SceneKit.Prefab("Police", go =>
                {
                    go.tag = "Police";
                    go.AddComponent<Animator>();
                    go.AddComponent<UnityEngine.AI.NavMeshAgent>();
                    go.AddComponent<CapsuleCollider>();
                    SceneKit.Wire(go.AddComponent<SatisfactionSystem>());
                    PoliceAnimationController body = go.AddComponent<PoliceAnimationController>();
                    body.footPrintsTimer = new[] { 5f, 10f };
                    body.trashThrowTimer = new[] { 10f, 20f };
                    SceneKit.Wire(body);
                    SceneKit.Wire(go.AddComponent<Police>());
                })
            };
        }

        // An item the shop sells, with its shop entry; a build item also carries what its box places.
        static InventoryItem Item(string id, itemCategory category, float price, int amount, BuildingGhostData build)
        {
            InventoryItem item = Recipes.Item(Object.FindObjectOfType<SaveSystem>(), id);
            item.itemDisc = "";
            item.category = category;
            item.isStorable = true;
            item.itemPrice = price;
            item.achievementsToUnlock = new Achievement[0];
            item.buildigData = build;
            ShopItemData data = ScriptableObject.CreateInstance<ShopItemData>();
            data.name = id;
            data.shopItemType = ShopItemType.shop;
            data.price = price;
            data.amount = amount;
            data.inventoryItem = item;
            data.TriggeredEvents = new List<AchievementEvent>();
            item._shopItemData = data;
            return item;
        }

        // A supply sold by the pack on the supply tab, which goes to the warehouse's stock (not the inventory).
        static InventoryItem Supply(string id, float price, int amount, SupplyTabType tab, float volume)
        {
            InventoryItem item = Item(id, itemCategory.CoffeeMachines, price, amount, null);
            item._shopItemData.shopItemType = ShopItemType.supply;
            item._shopItemData.supplyTabType = tab;
            item.isStorable = false;
            item.warehouseVolume = volume;
            return item;
        }

        // What placing a box shows while aiming (a ground ghost) and what it spawns: the prefab of that name, which
        // the machine kit sets on the item it makes.
        static BuildingGhostData Placing(string prefab)
        {
            BuildingGhostData data = ScriptableObject.CreateInstance<BuildingGhostData>();
            data.ghostPrefab = SceneKit.Prefab(prefab + "Ghost", go =>
            {
                go.AddComponent<BoxCollider>().isTrigger = true;
                go.AddComponent<BuildingGhost>()._buildType = BuildingGhost.buildType.ground;
            });
            return data;
        }

        // A prefab of something the player can look at and use: collider, body, highlight.
        static GameObject Thing<T>(string name, interactableType type, System.Action<T> build) where T : InteractableItem
        {
            return SceneKit.Prefab(name, go =>
            {
                Setup(go, type, build).colliderObjects = new[] { go };
                go.AddComponent<Rigidbody>();
            });
        }

        static T Placed<T>(string name, Transform world, Vector3 position, interactableType type) where T : InteractableItem
        {
            return Placed(name, world, position, go => GameScene.Game(Setup<T>(go, type, null))).GetComponent<T>();
        }

        // Built inactive, so it wakes with all its parts, as a scene object does.
        static GameObject Placed(string name, Transform world, Vector3 position, System.Action<GameObject> build)
        {
            GameObject go = SceneKit.New(name, world, false);
            go.transform.position = position;
            build(go);
            go.SetActive(true);
            return go;
        }

        static T Setup<T>(GameObject go, interactableType type, System.Action<T> build) where T : InteractableItem
        {
            go.tag = "Interactable";
            go.layer = LayerMask.NameToLayer("Interactable");
            go.AddComponent<BoxCollider>();
            go.AddComponent<HighlightEffect>();
            T item = go.AddComponent<T>();
            item._type = type;
            item.colliderObjects = new GameObject[0];
            build?.Invoke(item);
            return item;
        }

        // Four slots in a row and the one item the storage takes.
        static ItemStorage Storage(ItemStorage storage, InventoryItem storable)
        {
            ItemStorageSlot[] slots = new ItemStorageSlot[4];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = SceneKit.Add<ItemStorageSlot>("Slot" + i, storage.transform);
                slots[i].transform.localPosition = new Vector3(0.3f * i - 0.45f, 0.2f, 0f);
            }
            GameScene.Set(storage, "storageSlots", slots);
            GameScene.Set(storage, "storableItems", new List<InventoryItem> { storable });
            return storage;
        }
    }
}
