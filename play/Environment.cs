// The environment's parts of the game scene, built as the scene file and prefabs would hold them: the dirt
// of each kind with the tutorial's garbage spots, the bins, the tool wheel's broom, bag and club (on the player
// prefab), and the powered props on the back wall (a lamp, a heater, a fan, the router, the camera, the music
// box), each with its power switch and on/off button.
using System;
using System.Linq;
using System.Reflection;
using HighlightPlus;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
    public static class EnvironmentProps
    {
        static readonly int Interactable = LayerMask.NameToLayer("Interactable");

        public static void Build()
        {
            // Litter as guests, the police, the tutorial and the bag drop it: footprints and a stack for the
            // broom, ground litter for the bag, cigarettes, the full plastic bag.
            CleaningController cleaning = Object.FindObjectOfType<CleaningController>();
            GameScene.Set(cleaning, "footprintDirtObjects", new[] { Dirt<DirtItem>("Footprint", DirtType.broom) });
            GameScene.Set(cleaning, "garbageStack", Dirt<DirtItem>("GarbageStack", DirtType.broom));
            GameScene.Set(cleaning, "groundDirtObjects", new[] { Dirt<DirtItem>("Litter", DirtType.garbage) });
            GameScene.Set(cleaning, "cigarDirtObjects", new[] { Dirt<DirtItem>("CigaretteButt", DirtType.cigar) });
            GameScene.Set(cleaning, "garbageBagObject", Dirt<PlasticGarbageBag>("PlasticGarbageBag", DirtType.garbageBag));
            // The tutorial's twelve garbage spots in the front-left corner of the floor (six for the broom, six for the bag).
            ManualDirtinessCreator tutorial = cleaning.tutorialGarbage;
            tutorial.isTutorialGarbage = true;
            tutorial.dirtPositions = Enumerable.Range(0, 12).Select(i =>
            {
                Transform spot = SceneKit.New("GarbageSpot" + i, tutorial.transform).transform;
                spot.position = new Vector3(-1.8f + 0.3f * (i % 4), 0f, -1.8f + 0.3f * (i / 4));
                return spot;
            }).ToArray();

            // A small bin in the corner of the floor, and the large trash box outside, past the fuse box.
            Bin("TrashBin", new Vector3(0f, 0.35f, -1.9f), false);
            Bin("OutsideTrashBin", new Vector3(4.2f, 0.35f, 3.5f), true);

            // The powered props high on the back wall, above the machines, in reach from the spawn.
            Transform wall = SceneKit.New("BackWall").transform;
            Powered<LightningItem>("Lamp", wall, -2.5f, interactableType.default_, p =>
                p.lamps = new[] { Lamp("LampBulb", p.transform) });
            Powered<Heaters>("Heater", wall, -1.5f, interactableType.default_, p =>
            {
                p.heaterPower = 10;
                p.lamps = new[] { Lamp("HeaterGlow", p.transform) };
            });
            Powered<CoolingFan>("Fan", wall, -0.5f, interactableType.default_, p =>
            {
                p.coolerPower = 5;
                p.propeller = new[] { SceneKit.Add<Propeller>("Propeller", p.transform) };
            });
            Powered<WifiRouter>("Router", wall, 0.5f, interactableType.wifiRouter, p => { });
            Powered<SecurityCamera>("SecurityCamera", wall, 1.5f, interactableType.securityCam, p =>
            {
                DG.Tweening.DOTweenAnimation swing = SceneKit.Add<DG.Tweening.DOTweenAnimation>("CameraHead", p.transform);
                swing.animationType = DG.Tweening.DOTweenAnimation.AnimationType.LocalRotate;
                swing.endValueV3 = new Vector3(0f, 60f, 0f);
                swing.duration = 4f;
                swing.loops = -1;
                swing.loopType = DG.Tweening.LoopType.Yoyo;
                p.movableCamGFX = swing.gameObject;
            });
            Powered<MusicBox>("MusicBox", wall, 2.5f, interactableType.musicBox, p => p.musicObject = SceneKit.New("Music", p.transform));
        }

        // What the player prefab holds as tools: the broom (its sweep box reaches the floor before the player
        // while a swing lasts), the garbage bag and the club, all put away; on the held layer the rays skip.
        public static void BuildTools(GameObject player)
        {
            UtilityController tools = player.GetComponent<UtilityController>();
            GameObject broom = SceneKit.New("Broom", player.transform, false);
            broom.layer = 29;
            broom.transform.localPosition = new Vector3(0f, 0f, 0.8f);
            BoxCollider sweep = broom.AddComponent<BoxCollider>();
            sweep.isTrigger = true;
            sweep.size = new Vector3(1.2f, 4f, 1.6f);
            broom.AddComponent<Rigidbody>().isKinematic = true;
            broom.AddComponent<Broom>().dustParticle = SceneKit.New("BroomDust", broom.transform, false);
            tools.broomObject = broom;

            GameObject bag = SceneKit.New("GarbageBag", player.transform, false);
            bag.layer = 29;
            bag.transform.localPosition = new Vector3(0.3f, 0.8f, 0.5f);
            GarbageBag bin = bag.AddComponent<GarbageBag>();
            bin.lidObject = SceneKit.New("BagLid", bag.transform);
            bin.garbageLoad = SceneKit.New("BagLoad", bag.transform, false);
            bin.dustParticle = SceneKit.New("BagDust", bag.transform, false);
            bin.plasticGarbageBagSpawnPoint = SceneKit.New("BagDropPoint", bag.transform).transform;
            bin.plasticGarbageBagSpawnPoint.localPosition = new Vector3(-0.3f, -0.6f, 1f);
            tools.garbageBagObject = bag;

            // The club, out only while chosen: the player's axe collider moves onto it, a trigger before the player
            // at body height that strikes what it meets while a swing's hit window is open.
            GameObject club = SceneKit.New("Club", player.transform, false);
            club.layer = 29;
            GameObject axe = player.GetComponent<AnimationController>()._C_Axe;
            axe.transform.SetParent(club.transform, false);
            axe.layer = 29;
            axe.transform.localPosition = new Vector3(0f, 1f, 0.9f);
            BoxCollider strike = axe.GetComponent<BoxCollider>();
            strike.isTrigger = true;
            strike.size = new Vector3(0.6f, 1.2f, 0.8f);
            axe.AddComponent<Rigidbody>().isKinematic = true;
            tools.axeSystem = axe.AddComponent<C_Axe>();
            tools.axeSystem.isPlayerHandAxe = true;
            tools.clubObject = club;
        }

        // A prop on the wall: its power switch first (the prop finds it on waking), the collider around its pivot,
        // the highlight, its on/off button; not picked up.
        static void Powered<T>(string name, Transform parent, float x, interactableType type, Action<T> build) where T : InteractableItem
        {
            GameObject go = SceneKit.New(name, parent, false);
            go.transform.position = new Vector3(x, 2.3f, -3.4f);
            go.tag = "Interactable";
            go.layer = Interactable;
            go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.2f);
            go.AddComponent<HighlightEffect>();
            go.AddComponent<ElectricSwitch>();
            T prop = go.AddComponent<T>();
            prop._type = type;
            prop.isInteractable = true;
            prop.canPickedUp = false;
            prop.colliderObjects = new[] { go };
            MachineButtonUse button = SceneKit.Add<MachineButtonUse>(name + "Switch", go.transform);
            button.switchObject = SceneKit.New(name + "SwitchKnob", button.transform);
            button.switchObject.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")) };
            SceneKit.Wire(button);
            typeof(T).GetField("switchs", BindingFlags.Instance | BindingFlags.Public).SetValue(prop, new[] { button });
            build(prop);
            go.SetActive(true);
        }

        static Lamps Lamp(string name, Transform parent)
        {
            Lamps lamp = SceneKit.Add<Lamps>(name, parent);
            lamp.lightExtraAnimation = new[] { SceneKit.Add<Light>(name + "Light", lamp.transform, false).gameObject };
            return lamp;
        }

        // Dirt on the floor: what the broom sweeps is of the garbage type (footprints, the stack, cigarettes); litter is
        // for the bag; the full plastic bag is a DirtItem of its own, picked up and carried to the bin outside.
        static GameObject Dirt<T>(string name, DirtType type) where T : DirtItem
        {
            return SceneKit.Prefab(name, go =>
            {
                go.tag = "Garbage";
                go.layer = Interactable;
                go.AddComponent<BoxCollider>().size = type == DirtType.garbageBag ? new Vector3(0.3f, 0.4f, 0.3f) : new Vector3(0.25f, 0.05f, 0.25f);
                go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                go.AddComponent<HighlightEffect>();
                T dirt = go.AddComponent<T>();
                dirt.dirtType = type;
                dirt._type = type == DirtType.broom || type == DirtType.cigar ? interactableType.garbage : interactableType.default_;
                dirt.isInteractable = true;
                dirt.colliderObjects = new[] { go };
                if (type == DirtType.garbageBag)
                {
                    go.AddComponent<Rigidbody>();
                    dirt.canPickedUp = true;
                    dirt.canDestroyable = true;
                }
                SceneKit.Wire(dirt);
            });
        }

        // A bin: its lid and dust; the one outside also takes the plastic bags.
        static void Bin(string name, Vector3 position, bool outside)
        {
            GameObject go = SceneKit.New(name, null, false);
            go.transform.position = position;
            go.tag = "Interactable";
            go.layer = Interactable;
            go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.7f, 0.5f);
            go.AddComponent<HighlightEffect>();
            TrashDestroyer bin = go.AddComponent<TrashDestroyer>();
            bin._type = interactableType.default_;
            bin.isInteractable = true;
            bin.isOutsideContainer = outside;
            bin.colliderObjects = new[] { go };
            bin.lidObject = SceneKit.New(name + "Lid", go.transform);
            bin.lidObject.transform.localPosition = new Vector3(0f, 0.35f, 0f);
            bin.dustParticle = SceneKit.New(name + "Dust", go.transform, false);
            SceneKit.Wire(bin);
            go.SetActive(true);
        }
    }
}
