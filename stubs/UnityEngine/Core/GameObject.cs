// Stand-in for the Unity engine's GameObject (UnityEngine): components, activation, tags, layers, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components in a list whose first entry is the Transform, registers new
    /// objects and components with Engine, and answers activation and component queries by walking
    /// that list and the Transform's parent and child links; Find and the tag lookups scan
    /// Engine.LiveGameObjects for active matches.
    /// </summary>
    public sealed class GameObject : Object
    {
        // components[0] is always the Transform (or a subclass such as RectTransform).
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        // A prefab asset: not part of the scene, never awake, but keeps activeSelf for its clones.
        internal bool m_isPrefab;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, (Type[])null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = typeof(Transform);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != null && typeof(Transform).IsAssignableFrom(t))
                    {
                        transformType = t;
                    }
                }
            }
            Component tr = Engine.CreateComponent(transformType, this);
            m_components.Add(tr);
            Engine.RegisterGameObject(this);
            Engine.RegisterComponent(tr);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != null && !typeof(Transform).IsAssignableFrom(t))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        // Used by the cloner: no components added, not yet registered.
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            m_components.Add(transform);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                while (true)
                {
                    GameObject g = t.m_go;
                    if (!g.m_activeSelf || g.m_destroying || g.m_destroyed)
                    {
                        return false;
                    }
                    if (t.m_parent is null)
                    {
                        return !g.m_isPrefab;
                    }
                    t = t.m_parent;
                }
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this stub returns quietly, whereas Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Engine.SyncTree(this);
        }

        public string tag
        {
            get { return m_tag; }
            // This stub accepts any string and turns null into "Untagged", whereas Unity throws
            // when the tag is not defined in the tag manager.
            set { m_tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// This stub stores any int, whereas Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            // This stub only compares strings, whereas Unity logs an error when the tag is not
            // defined.
            return m_tag == tag;
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            foreach (Type required in Engine.RequiredComponents(componentType))
            {
                if (GetComponent(required) is null)
                {
                    AddComponent(required);
                }
            }
            Component c = Engine.CreateComponent(componentType, this);
            m_components.Add(c);
            Engine.RegisterComponent(c);
            Engine.SyncComponent(c);
            return c;
        }

        // AddComponent<RectTransform>() on a plain object swaps its Transform, keeping pose, parent and children.
        Component ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            Transform tr = (Transform)Engine.CreateComponent(type, this);
            tr.TakeOver(old);
            old.m_destroyed = true;
            m_components[0] = tr;
            Engine.RegisterComponent(tr);
            return tr;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.m_children)
            {
                found = child.m_go.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            foreach (Transform child in transform.m_children)
            {
                child.m_go.CollectInChildren(result, includeInactive);
            }
        }

        // ---- Find ----

        // Finds an active object by name; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in Engine.LiveGameObjects())
                {
                    if (go.transform.m_parent is null && go.name == rootName && go.activeInHierarchy)
                    {
                        if (slash < 0)
                        {
                            return go;
                        }
                        Transform t = go.transform.Find(path.Substring(slash + 1));
                        if (!(t is null) && t.m_go.activeInHierarchy)
                        {
                            return t.m_go;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.m_tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
