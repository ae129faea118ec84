// The player prefab the game scene's manager spawns by name, built as its prefab file would hold it.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
    public static class PlayerPrefab
    {
        public const string Name = "Player";

        // Builds the template and registers it for Resources.Load and PhotonNetwork.Instantiate. A prefab
        // holds no scene references, so it is wired before any scene registers its single instances.
        public static void Register()
        {
            SceneKit.ClearSingletons();
            GameObject player = SceneKit.Prefab(Name, Build);
            Engine.RegisterPrefab(Name, player);
        }

        static void Build(GameObject go)
        {
            go.tag = "Player";
            CharacterController controller = go.AddComponent<CharacterController>();
            controller.height = 1.8f;
            controller.radius = 0.3f;
            controller.center = new Vector3(0f, 0.9f, 0f);
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            go.AddComponent<Photon.Pun.PhotonView>();
            go.AddComponent<UnityEngine.InputSystem.PlayerInput>();

            // The first-person kit: input, movement with the character skills it carries, one special movement.
            go.AddComponent<PlayerInput>();
            PlayerMovement movement = go.AddComponent<PlayerMovement>();
            movement.Connector = GameData.CharacterSkill("Connector");
            movement.Connector2 = GameData.CharacterSkill("Connector2");
            movement.Manager = GameData.CharacterSkill("Manager");
            movement.Manager2 = GameData.CharacterSkill("Manager2");
            movement.Fighter = GameData.CharacterSkill("Fighter");
            movement.Fighter2 = GameData.CharacterSkill("Fighter2");
            movement.Professional = GameData.CharacterSkill("Professional");
            movement.Professional2 = GameData.CharacterSkill("Professional2");
            go.AddComponent<VaultMovement>();

            PlayerController player = go.AddComponent<PlayerController>();
            player.headJointObj = SceneKit.New("HeadJoint", go.transform);
            player.headJointObj.transform.localPosition = new Vector3(0f, 1.6f, 0f);
            player.camFollowerObject = SceneKit.New("CamFollower", go.transform);
            player.camFollowerObject.transform.localPosition = new Vector3(0f, 1.7f, 0f);

            // Two weapon icons, filled in by the scene's wiring pass; the axe and the body's collision layers.
            AnimationController animation = go.AddComponent<AnimationController>();
            animation.Weapons_UI = new GameObject[2];
            animation._C_Axe = SceneKit.New("C_Axe", go.transform);
            animation._C_Axe.AddComponent<BoxCollider>().isTrigger = true; // the axe hits by trigger (C_Axe.OnTriggerEnter)
            animation._C_Axe.layer = 2; // rays look past it
            SceneKit.New("TriggerLayer", go.transform).AddComponent<BoxCollider>().isTrigger = true;
            SceneKit.New("DisplacementLayer", go.transform).AddComponent<BoxCollider>().isTrigger = true;

            // Both bodies; the saved gender picks one.
            InventoryAnimationController bodies = go.AddComponent<InventoryAnimationController>();
            bodies.PlayerMale = SceneKit.New("PlayerMale", go.transform);
            bodies.PlayerMale.AddComponent<AdvancedCustomizableSystem.CharacterCustomization>();
            bodies.PlayerFemale = SceneKit.New("PlayerFemale", go.transform);
            bodies.PlayerFemale.AddComponent<AdvancedCustomizableSystem.CharacterCustomization>();

            animation._FillSoundController = go.AddComponent<FillSoundController>();
            animation._FillSoundController.s = go.GetComponent<AudioSource>();
            go.AddComponent<OBVODEX.InputDeviceChangeHandler>();
            go.AddComponent<PickupManager>();
            go.AddComponent<UtilityController>().interactionHoldObjects = new[] { SceneKit.New("InteractionHold", go.transform) }; // where a hand machine is worked
            // The ray finds every layer but the held item's (29).
            go.AddComponent<InteractionController>().interactionLayers = ~(1 << 29);
            go.AddComponent<IKControl>();
            go.AddComponent<DamageHandler>();
            Props.BuildHands(go);
            EnvironmentProps.BuildTools(go);
            // The device handler's cursor comes from the scene, set by its wiring pass.
            foreach (Component c in go.GetComponents<Component>())
            {
                WireOwn(c);
                if (!(c is OBVODEX.InputDeviceChangeHandler))
                {
                    SceneKit.Wire(c);
                }
            }
        }

        // Points a component's unset references at the player's own components of that type.
        static void WireOwn(Component component)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(Component).IsAssignableFrom(f.FieldType)
                        && !typeof(Transform).IsAssignableFrom(f.FieldType) && (Object)f.GetValue(component) == null)
                    {
                        Component own = component.GetComponent(f.FieldType);
                        if (own != null)
                        {
                            f.SetValue(component, own);
                        }
                    }
                }
            }
        }
    }
}
