// The cafe's front and its street, built in code as the scene file would hold them: the open/close
// sign and the doors, the floor's detectors, the pavement where passers-by come, linger and go, the
// body guard's post, the car park with its gate, and the prefabs of the people and cars out there.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UpgradeSystem;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Street
    {
        public static void Build()
        {
            Transform street = SceneKit.New("Street").transform;

            // The sign hangs by the front door, within reach of the player's start.
            OpenCloseSign sign = Object.FindObjectOfType<OpenCloseSign>();
            sign.transform.SetParent(street, false);
            sign.transform.position = new Vector3(1.5f, 1.6f, -3f);
            Solid(sign.gameObject, new Vector3(0.8f, 0.5f, 0.1f));

            // The front door opens for whoever comes near; a cabinet's mini door in the coffee bar's front, under its top, opens with e.
            Doors door = Part<Doors>("FrontDoor", street, new Vector3(0f, 1f, -3f));
            door.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 3f);
            door.GetComponent<BoxCollider>().isTrigger = true;
            door.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            door.tag = "UnPlaceable";
            door.doorCenter = door.gameObject;
            door.doorGFX = SceneKit.New("DoorLeaf", door.transform);
            door.moveAmount = new Vector3(1f, 0f, 0f);
            door.rotateAmount = new Vector3(0f, 90f, 0f);
            MiniDoors cabinet = Part<MiniDoors>("CabinetDoor", street, new Vector3(1.3f, 0.45f, 2.05f));
            Solid(cabinet.gameObject, new Vector3(0.5f, 0.5f, 0.1f));
            // Open, it turns on its hinge at the left edge and stands out from the bar.
            cabinet.rotateAmount = new Vector3(0f, 100f, 0f);
            cabinet.moveAmount = new Vector3(1.1f, 0.45f, 1.8f);

            // The ground floor's volumes: which floor the player is on, how many guests are inside.
            PlayerDetector floor = Part<PlayerDetector>("GroundFloor", street, new Vector3(0f, 1f, 3f));
            BoxCollider volume = floor.gameObject.AddComponent<BoxCollider>();
            volume.size = new Vector3(12f, 3f, 12f);
            volume.isTrigger = true;
            // The placing ghost ignores the volume it always stands in, and rays pass it.
            floor.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            floor.tag = "UnPlaceable";
            CustomerDetector crowd = floor.gameObject.AddComponent<CustomerDetector>();
            crowd._audioSource = floor.gameObject.AddComponent<AudioSource>();

            // Passers-by come along the pavement, linger at a spot in front of the cafe (the third
            // only once the cafe is upgraded) and walk on.
            NonCustomerManager passers = Object.FindObjectOfType<NonCustomerManager>();
            passers.nonCustomerPrefab = new[] { Person("PasserBy", CharType.nonCustomer) };
            passers.spawnPos = Point("PasserBySpawn", street, new Vector3(-30f, 0f, -8f));
            passers.exitPos = Point("PasserByExit", street, new Vector3(30f, 0f, -8f));
            passers.targetPositions = new[]
            {
                Spot("RoamSpot0", street, new Vector3(-3f, 0f, -6f), TargetPositions.TargetPositionType.NonCustomerTargetPos, 0),
                Spot("RoamSpot1", street, new Vector3(3f, 0f, -6f), TargetPositions.TargetPositionType.NonCustomerTargetPos, 0),
                Spot("RoamSpot2", street, new Vector3(0f, 0f, -7f), TargetPositions.TargetPositionType.NonCustomerTargetPos, 1)
            };

            // The body guard waits at his post by the door; the body guard upgrade brings him in.
            BodyGuardManager guards = Object.FindObjectOfType<BodyGuardManager>();
            guards.exitPos = Point("BodyGuardPost", street, new Vector3(-1.5f, 0f, -4f));
            GameObject guard = Object.Instantiate(Person("BodyGuard", CharType.bodyGuard), guards.exitPos.position, Quaternion.identity, street);
            guard.name = "BodyGuard";
            guard.SetActive(false);
            EnvironmentUpgradeSystem upgrades = Object.FindObjectOfType<EnvironmentUpgradeSystem>();
            upgrades.bodyGuardUpgradeEnablings = new[] { guard };
            upgrades.bodyGuardUpgradeDisablings = new GameObject[1];
            BuildBodyGuardUpgrade(upgrades);

            // Cars come up the road, through the car park's gate to a free spot, and drive off west.
            CarParkingManager cars = Object.FindObjectOfType<CarParkingManager>();
            cars.carParkingPrefab = new[] { Car() };
            cars.spawnPos = Point("CarSpawn", street, new Vector3(40f, 0f, -12f));
            cars.exitPos = Point("CarExit", street, new Vector3(-40f, 0f, -12f));
            cars.targetPositions = new[]
            {
                Spot("ParkingSpot0", street, new Vector3(10f, 0f, -12f), TargetPositions.TargetPositionType.CarParkingTargetPos, 0),
                Spot("ParkingSpot1", street, new Vector3(6f, 0f, -12f), TargetPositions.TargetPositionType.CarParkingTargetPos, 1)
            };
            GateDoor gate = Part<GateDoor>("CarParkGate", street, new Vector3(14f, 0f, -12f));
            gate.doorCenter = gate.gameObject;
            gate.moveAmount = new Vector3(0f, 0f, 3f);
        }

        // The body guard's stage, bought with its own row on the tablet's upgrades page ("BuyUpgrade_BodyGuardUpgrade1").
        static void BuildBodyGuardUpgrade(EnvironmentUpgradeSystem upgrades)
        {
            UpgradeStage stage = ScriptableObject.CreateInstance<UpgradeStage>();
            stage.name = stage.unlockID = "BodyGuardUpgrade";
            stage.upgradeLevels = new[] { new UpgradeStageLevel { lvl = 1, price = 500f } };
            upgrades.stagesBodyGuard = new[] { stage };
            Transform page = Object.FindObjectOfType<CafeCanvasController>().tabs[Progress.UpgradesTab].transform;
            UpgradeStagesTabController rows = GameScene.Game(SceneKit.Add<UpgradeStagesTabController>("BodyGuardUpgrades", page));
            EnvironmentUpgrade_UIElement row = GameScene.Game(SceneKit.Add<EnvironmentUpgrade_UIElement>("Upgrade_BodyGuardUpgrade1", rows.transform));
            row._upgradeStagesTabController = rows;
            row.upgradeStage = stage;
            row.upgradeLevelId = 1;
            Button buy = SceneKit.Add<Button>("BuyUpgrade_BodyGuardUpgrade1", row.transform);
            UnityEditor.Events.UnityEventTools.AddIntPersistentListener(buy.onClick, row.EnvironmentUpgrade, 0);
            row.buyButton = buy.gameObject;
            row.buyButton.AddComponent<Image>();
            rows.uiElements = new[] { row };
        }

        // A person: body, walking agent, head canvas, moods; its role set as the scene or spawner sets it.
        static GameObject Person(string name, CharType role)
        {
            return SceneKit.Prefab(name, go =>
            {
                go.tag = "Customer";
                go.AddComponent<CapsuleCollider>().height = 1.8f;
                go.AddComponent<Animator>();
                go.AddComponent<IKControl>();
                go.AddComponent<NavMeshAgent>();
                go.AddComponent<DamageHandler>()._charType = role;
                go.AddComponent<SatisfactionSystem>().satisfactions = Children(go, "Mood", Enum.GetValues(typeof(Satisfaction)).Length);
                CustomerAnimationController body = go.AddComponent<CustomerAnimationController>();
                body.footPrintsTimer = new[] { 5f, 10f };
                body.trashThrowTimer = new[] { 10f, 20f };
                body.footPrints = new[] { SceneKit.New("FootPrint", go.transform, false) };
                body.trashPrefabs = new[] { SceneKit.New("Trash", go.transform, false) };
                Customer person = go.AddComponent<Customer>();
                person.orderCanvas = HeadCanvas(go);
                foreach (Component c in go.GetComponents<Component>())
                {
                    SceneKit.Wire(c);
                }
            });
        }

        // A parking car: a driving agent with its driver's door, where the driver gets out and back in.
        static GameObject Car()
        {
            return SceneKit.Prefab("ParkingCar", go =>
            {
                go.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
                go.AddComponent<NavMeshAgent>();
                go.AddComponent<DamageHandler>()._charType = CharType.parkingCar;
                Customer car = go.AddComponent<Customer>();
                car.orderCanvas = HeadCanvas(go);
                car.parkedCarCustomerSpawnPoint = SceneKit.New("DriverDoor", go.transform);
                car.parkedCarCustomerSpawnPoint.transform.localPosition = new Vector3(0f, 0f, 2f);
                SceneKit.Wire(car);
            });
        }

        static Canvas HeadCanvas(GameObject go)
        {
            Canvas canvas = SceneKit.Add<Canvas>("HeadCanvas", go.transform, false);
            SceneKit.Wire(canvas.gameObject.AddComponent<CustomerHeadCanvas>());
            return canvas;
        }

        static GameObject[] Children(GameObject go, string name, int count)
        {
            GameObject[] children = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                children[i] = SceneKit.New(name + i, go.transform, false);
            }
            return children;
        }

        static T Part<T>(string name, Transform parent, Vector3 position) where T : Component
        {
            T part = SceneKit.Add<T>(name, parent);
            part.transform.position = position;
            SceneKit.Wire(part);
            return part;
        }

        static Transform Point(string name, Transform parent, Vector3 position)
        {
            Transform point = SceneKit.New(name, parent).transform;
            point.position = position;
            return point;
        }

        static TargetPositions Spot(string name, Transform parent, Vector3 position, TargetPositions.TargetPositionType type, int level)
        {
            TargetPositions spot = SceneKit.Add<TargetPositions>(name, parent);
            spot.transform.position = position;
            spot.targetPositionType = type;
            spot.allowedAvailabilityLevel = level;
            return spot;
        }

        // What the player's view can point at: a solid collider on the interactable layer.
        static void Solid(GameObject go, Vector3 size)
        {
            go.tag = "Interactable";
            go.layer = LayerMask.NameToLayer("Interactable");
            go.AddComponent<BoxCollider>().size = size;
        }
    }
}
