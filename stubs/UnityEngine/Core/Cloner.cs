// Stand-in for the Unity engine's Instantiate (UnityEngine): clones objects with their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Serialized fields are public or [SerializeField] instance fields (not static, readonly, [NonSerialized],
    // or delegates). References to objects inside the cloned hierarchy point to the clones, others stay shared.
    // Arrays, List<T> and [Serializable] classes/structs are copied deeply. System collections other than
    // arrays and List<T> (Dictionary, HashSet...) are not serialized by Unity: the clone keeps its own.
    // Any other object is shared.
    internal static class Cloner
    {
        static readonly object NotCopied = new object();
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            GameObject source = original as GameObject;
            if (source is null && original is Component comp)
            {
                source = comp.m_go;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source is null)
            {
                return CloneAsset(original, map);
            }
            GameObject clone;
            Engine.BeginDefer();
            try
            {
                List<GameObject> sources = new List<GameObject>();
                clone = CloneTree(source, null, map, sources);
                clone.name = source.name + "(Clone)";
                foreach (GameObject src in sources)
                {
                    foreach (Component c in src.m_components)
                    {
                        if (map.TryGetValue(c, out Object dst))
                        {
                            CopyFields(c, dst, c.GetType(), map, 0);
                        }
                    }
                }
                Transform t = clone.transform;
                Transform st = source.transform;
                if (setPose)
                {
                    t.SetParent(parent, false);
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent is null || worldPositionStays)
                {
                    t.localPosition = st.position;
                    t.localRotation = st.rotation;
                    if (parent is object)
                    {
                        t.localScale = st.lossyScale;
                        t.SetParent(parent, true);
                    }
                }
                else
                {
                    t.SetParent(parent, false);
                }
                Engine.SyncTree(clone);
            }
            finally
            {
                Engine.EndDefer();
            }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> sources)
        {
            Transform st = src.transform;
            GameObject go = new GameObject(src.name, (Transform)null);
            Transform t = (Transform)Engine.CreateComponent(st.GetType(), go);
            go.m_components[0] = t;
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            t.CopyLocalPose(st);
            if (parent is object)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            map[src] = go;
            map[st] = t;
            Engine.RegisterGameObject(go);
            Engine.RegisterComponent(t);
            sources.Add(src);
            for (int i = 1; i < src.m_components.Count; i++)
            {
                Component sc = src.m_components[i];
                Component dc = Engine.CreateComponent(sc.GetType(), go);
                if (sc is Behaviour sb)
                {
                    ((Behaviour)dc).m_enabled = sb.m_enabled;
                }
                go.m_components.Add(dc);
                map[sc] = dc;
                Engine.RegisterComponent(dc);
            }
            foreach (Transform child in st.m_children)
            {
                CloneTree(child.m_go, t, map, sources);
            }
            return go;
        }

        static Object CloneAsset(Object original, Dictionary<Object, Object> map)
        {
            Object clone;
            if (original is ScriptableObject)
            {
                clone = (Object)Activator.CreateInstance(original.GetType(), true);
            }
            else
            {
                // Engine assets (materials, meshes...) keep their whole state.
                clone = original.CloneRaw();
            }
            map[original] = clone;
            CopyFields(original, clone, original.GetType(), map, 0);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so)
            {
                Engine.AwakeAsset(so);
            }
            return clone;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (!ReferenceEquals(v, NotCopied))
                {
                    f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
            {
                return v;
            }
            if (v is Delegate)
            {
                return NotCopied;
            }
            if (depth > 10)
            {
                return v;
            }
            if (t.IsValueType)
            {
                if (!t.IsSerializable || IsSystemType(t) || !HasReferences(t))
                {
                    return v;
                }
                object box = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(box, f.GetValue(v));
                }
                CopyFields(v, box, t, map, depth + 1);
                return box;
            }
            if (v is Array a)
            {
                if (a.Rank != 1)
                {
                    return NotCopied;
                }
                Type et = t.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string) || (et.IsValueType && !HasReferences(et)))
                {
                    return a.Clone();
                }
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = a.GetValue(i);
                    object c = CopyValue(e, map, depth + 1);
                    na.SetValue(ReferenceEquals(c, NotCopied) ? e : c, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)v;
                IList nl = (IList)Activator.CreateInstance(t, list.Count);
                foreach (object e in list)
                {
                    object c = CopyValue(e, map, depth + 1);
                    nl.Add(ReferenceEquals(c, NotCopied) ? e : c);
                }
                return nl;
            }
            if (IsSystemType(t))
            {
                return NotCopied;
            }
            if (t.IsSerializable)
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, t, map, depth + 1);
                return n;
            }
            // Unity does not serialize a class without [Serializable], so its clone keeps whatever
            // the clone's own constructor and initializers set; this stub gives the clone the
            // original's instance instead.
            return v;
        }

        static readonly Dictionary<Type, bool> s_hasReferences = new Dictionary<Type, bool>();

        // Whether a struct holds references (directly or in nested structs); plain structs are copied as they are.
        static bool HasReferences(Type t)
        {
            if (!s_hasReferences.TryGetValue(t, out bool result))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (!ft.IsValueType || (!ft.IsPrimitive && !ft.IsEnum && ft != t && HasReferences(ft)))
                    {
                        result = true;
                        break;
                    }
                }
                s_hasReferences[t] = result;
            }
            return result;
        }

        // A new script's serialized fields are never null, as after Unity's deserialization: strings are empty,
        // arrays and List<T> empty, [Serializable] classes created (to Unity's depth limit).
        internal static void FillDefaults(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                {
                    value = "";
                }
                else if (t.IsArray && t.GetArrayRank() == 1)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(t);
                }
                else if (depth < 7 && t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
                    && !IsSystemType(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                }
                if (value != null)
                {
                    f.SetValue(obj, value);
                }
            }
        }

        static bool IsSystemType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (f.IsPublic || HasSerializeAttribute(f))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_fields[type] = fields;
            return fields;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        static bool HasSerializeAttribute(FieldInfo f)
        {
            foreach (CustomAttributeData a in f.GetCustomAttributesData())
            {
                string n = a.AttributeType.Name;
                // Attributes are matched by type name alone, in any namespace, and more names
                // count than the engine's own; Unity serializes a non-public field only for its
                // own SerializeField or SerializeReference.
                if (n == "SerializeField" || n == "SerializeReference" || n == "OdinSerializeAttribute" || n == "SerializeFieldAttribute")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
