// What a scene file holds, built in code: objects, components, the references the inspector would set,
// blank placeholder art, and prefabs as templates.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    public static class SceneKit
    {
        // The scene's single instances: a reference field of one of these types is set to it.
        static readonly Dictionary<Type, Object> s_singletons = new Dictionary<Type, Object>();

        public static void ClearSingletons()
        {
            s_singletons.Clear();
        }

        public static T Singleton<T>(T instance) where T : Object
        {
            s_singletons[typeof(T)] = instance;
            return instance;
        }

        public static GameObject New(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            GameObject go = New(name, parent, active);
            if (typeof(Graphic).IsAssignableFrom(typeof(T)) || typeof(Selectable).IsAssignableFrom(typeof(T)))
            {
                go.AddComponent<RectTransform>();
            }
            return go.AddComponent<T>();
        }

        public static TMP_Text Label(string name, Transform parent, string text = "")
        {
            TMP_Text label = Add<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        // A button wired as the inspector wires it, so copies of a prefab keep the call.
        public static Button Button(string name, Transform parent, UnityAction onClick)
        {
            Button button = Add<Button>(name, parent);
            UnityEventTools.AddPersistentListener(button.onClick, onClick);
            return button;
        }

        // A prefab: a template that is never awake and survives scene loads; Instantiate copies it.
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject go = null;
            Engine.BuildDeferred(() =>
            {
                go = new GameObject(name);
                Engine.MarkPrefab(go);
                build(go);
            });
            return go;
        }

        // Sets every reference field the inspector would have set and the code leaves unset: a scene
        // single instance where there is one, else a child object named after the field carrying the
        // component, a blank placeholder for art and sound. Arrays and data assets stay as they are.
        public static void Wire(Component component)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = component.GetType(); t != null && t.Assembly == typeof(MainSystemController).Assembly && !IsPackage(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && typeof(Object).IsAssignableFrom(f.FieldType)
                        && (Object)f.GetValue(component) == null)
                    {
                        Object value = Make(f.FieldType, f.Name, component.transform);
                        if (value != null)
                        {
                            f.SetValue(component, value);
                        }
                    }
                }
            }
        }

        // A type of the engine or its packages (the game's own Photon.Pun.Demo classes are not).
        static bool IsPackage(Type type)
        {
            string ns = type.Namespace;
            return ns != null && (ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || ns.StartsWith("DG.")
                || ns.StartsWith("Photon") && !ns.StartsWith("Photon.Pun.Demo"));
        }

        static Object Make(Type type, string name, Transform parent)
        {
            if (s_singletons.TryGetValue(type, out Object single))
            {
                return single;
            }
            if (type == typeof(GameObject))
            {
                // Inside a UI the object is a UI element too.
                GameObject go = New(name, parent);
                if (parent is RectTransform)
                {
                    go.AddComponent<RectTransform>();
                }
                return go;
            }
            if (type == typeof(Sprite))
            {
                return new Sprite();
            }
            if (type == typeof(Material))
            {
                return new Material(Shader.Find("Standard"));
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Create(name, 44100, 1, 44100, false);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(4, 4);
            }
            if (type == typeof(TMP_Text))
            {
                type = typeof(TextMeshProUGUI);
            }
            else if (type == typeof(Graphic) || type == typeof(MaskableGraphic))
            {
                type = typeof(Image);
            }
            else if (type == typeof(Collider))
            {
                type = typeof(BoxCollider);
            }
            else if (type == typeof(Renderer))
            {
                type = typeof(MeshRenderer);
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(MonoBehaviour).IsAssignableFrom(type) && !IsPackage(type))
            {
                return null;
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return Add<RectTransform>(name, parent).transform;
            }
            return (Object)typeof(SceneKit).GetMethod(nameof(Add)).MakeGenericMethod(type).Invoke(null, new object[] { name, parent, true });
        }
    }
}
