// Stand-in for the Unity engine's Object base class (UnityEngine): identity, lifetime, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_nextId;

        int m_id;
        string m_name = "";
        // True once the object is gone; it then compares equal to null.
        internal bool m_destroyed;
        // Set while the object is being torn down (OnDisable/OnDestroy are running).
        internal bool m_destroying;
        // Lifecycle state kept by the engine loop.
        internal bool m_awoken;
        internal bool m_enabledState;
        internal bool m_started;

        public Object()
        {
            m_id = ++s_nextId;
        }

        // A member-wise copy with a new identity and fresh lifecycle state (Instantiate of engine assets).
        internal Object CloneRaw()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            o.m_destroyed = false;
            o.m_destroying = false;
            o.m_awoken = false;
            o.m_enabledState = false;
            o.m_started = false;
            return o;
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return m_name;
        }

        internal virtual void SetObjectName(string value)
        {
            m_name = value ?? "";
        }

        public HideFlags hideFlags { get; set; }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o is null)
            {
                return false;
            }
            return this == o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return o is null || o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Lifetime ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // Takes effect at the end of the frame in which t seconds (scaled time) have passed.
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, true, position, rotation);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindObjects(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T)))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }
    }
}
