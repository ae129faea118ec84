// Stand-in for the Unity engine's player loop (UnityEngine): the host steps frames; lifecycle messages, Invoke, destroys, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Raised each frame after the FixedUpdate callbacks (physics contacts).
        internal static event Action FixedTick;
        // Raised after Update, coroutines and Invokes, before LateUpdate; Time is already advanced (tweens).
        internal static event Action FrameTick;
        // Raised at the very end of a frame, after destroys and scene loads (input clears its per-frame flags).
        internal static event Action FrameEnd;

        internal static GameObject s_constructingFor;

        // Timed waits (WaitForSeconds, Invoke, Destroy(obj, t)) allow for float rounding of the summed frame times.
        internal const float TimeEpsilon = 1e-5f;

        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        // Components whose type has Start, Update, FixedUpdate or LateUpdate, in creation order.
        static readonly List<Component> s_ticking = new List<Component>();
        static bool s_inFrame;
        static bool s_inEndOfFrame;

        // ---- Host API ----

        // Runs one frame: Time, Start, FixedUpdate, FixedTick, Update, coroutines, Invokes, FrameTick,
        // LateUpdate, end-of-frame coroutines, destroys, a pending scene load, FrameEnd.
        public static void Step(float deltaTime)
        {
            if (s_inFrame)
            {
                throw new InvalidOperationException("Engine.Step cannot be called from inside a frame.");
            }
            s_inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                int n = s_ticking.Count;
                for (int i = 0; i < n; i++)
                {
                    Component c = s_ticking[i];
                    if (!c.m_destroyed && !c.m_started && c.m_enabledState)
                    {
                        c.m_started = true;
                        object r = Call(c, LifeOf(c.GetType()).Start);
                        if (r is IEnumerator routine && c is MonoBehaviour mb && mb.m_go.activeInHierarchy)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
                // FixedUpdate runs exactly once per Step, whatever deltaTime is, while Unity runs
                // it zero or more times per frame to keep pace with its fixed timestep.
                RunPass(n, 0);
                Raise(FixedTick);
                RunPass(n, 1);
                Coroutines.Tick(false);
                RunInvokes();
                Raise(FrameTick);
                RunPass(n, 2);
                s_inEndOfFrame = true;
                Coroutines.Tick(true);
                s_inEndOfFrame = false;
                // Objects passed to Destroy during Update or LateUpdate still exist here while
                // end-of-frame coroutines run; Unity destroys them after the update loop and
                // before rendering, so its WaitForEndOfFrame code already finds them gone.
                ProcessDestroys();
                for (int i = 0; i < 4 && s_pendingScene != null; i++)
                {
                    SceneEntry e = s_pendingScene;
                    s_pendingScene = null;
                    DoLoad(e, s_pendingMode);
                }
                s_gameObjects.RemoveAll(g => g.m_destroyed);
                s_ticking.RemoveAll(c => c.m_destroyed);
                Raise(FrameEnd);
            }
            finally
            {
                s_inFrame = false;
                s_inEndOfFrame = false;
            }
        }

        // Destroys everything (prefabs too), drops pending work and resets Time. Scene registrations stay.
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.m_destroyed && go.transform.m_parent is null)
                {
                    DestroyNow(go);
                }
            }
            s_gameObjects.Clear();
            s_ticking.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            Coroutines.Clear();
            s_pending.Clear();
            s_pendingSet.Clear();
            s_deferDepth = 0;
            s_prefabs.Clear();
            s_pendingScene = null;
            s_loading = false;
            s_activeScene = null;
            Resources.ClearCache();
            Time.Reset();
            Random.Reset();
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_scenes.RemoveAll(e => e.index == buildIndex);
            s_scenes.Add(new SceneEntry { index = buildIndex, name = name, build = build });
        }

        // Resources.Load<GameObject>(path) returns the prefab. The prefab becomes a prefab asset (see MarkPrefab).
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            MarkPrefab(prefab);
            s_prefabs[Resources.NormalizePath(path)] = prefab;
        }

        // Makes a root GameObject a prefab asset: it stays out of the scene (never awake, not found, not updated,
        // kept over scene loads) while keeping activeSelf, so Instantiate gives active clones. Mark it before
        // adding components, or build it inside a scene build or BuildDeferred, so it is never awoken.
        public static void MarkPrefab(GameObject prefab)
        {
            if (Object.IsNull(prefab))
            {
                return;
            }
            if (prefab.transform.m_parent is object)
            {
                prefab.transform.SetParent(null, true);
            }
            prefab.m_isPrefab = true;
            SyncTree(prefab);
        }

        // Runs build with Awake/OnEnable held back until it returns, as when a scene is loaded: every object
        // made inside it gets its fields set first. Scene builds and Instantiate run this way.
        public static void BuildDeferred(Action build)
        {
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        internal static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The frame a wait started in (NextFrame/Seconds resume after it); for end of frame, the frame it resumes in.
        internal static int CurrentFrameForWait(bool endOfFrame)
        {
            if (endOfFrame)
            {
                return s_inFrame && !s_inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
            return Time.frameCount;
        }

        // ---- Lifecycle messages, found by reflection (most-derived declaration only) ----

        sealed class Life
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
            public bool Ticks;
        }

        static readonly Dictionary<Type, Life> s_life = new Dictionary<Type, Life>();

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        static Life LifeOf(Type type)
        {
            if (!s_life.TryGetValue(type, out Life l))
            {
                l = new Life();
                l.Awake = FindMessage(type, "Awake");
                l.OnEnable = FindMessage(type, "OnEnable");
                l.Start = FindMessage(type, "Start");
                l.Update = FindMessage(type, "Update");
                l.FixedUpdate = FindMessage(type, "FixedUpdate");
                l.LateUpdate = FindMessage(type, "LateUpdate");
                l.OnDisable = FindMessage(type, "OnDisable");
                l.OnDestroy = FindMessage(type, "OnDestroy");
                l.Ticks = l.Start != null || l.Update != null || l.FixedUpdate != null || l.LateUpdate != null;
                s_life[type] = l;
            }
            return l;
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters)
                {
                    return m;
                }
            }
            return null;
        }

        // Invokes a callback; an exception is logged and the loop goes on.
        internal static object Call(Object target, MethodInfo m)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static void RunPass(int n, int which)
        {
            for (int i = 0; i < n; i++)
            {
                Component c = s_ticking[i];
                if (c.m_destroyed || !c.m_started || !c.m_enabledState)
                {
                    continue;
                }
                Life l = LifeOf(c.GetType());
                Call(c, which == 0 ? l.FixedUpdate : which == 1 ? l.Update : l.LateUpdate);
            }
        }

        // ---- Objects and components ----

        internal static void RegisterGameObject(GameObject go)
        {
            s_gameObjects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < s_gameObjects.Count; i++)
            {
                GameObject go = s_gameObjects[i];
                if (!go.m_destroyed)
                {
                    yield return go;
                }
            }
        }

        // Components of the type on active objects (disabled ones included), in creation order.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            bool wantGameObjects = type == typeof(GameObject) || type == typeof(Object);
            for (int i = 0; i < s_gameObjects.Count; i++)
            {
                GameObject go = s_gameObjects[i];
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (wantGameObjects)
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            GameObject previous = s_constructingFor;
            s_constructingFor = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_go = go;
                if (c is MonoBehaviour)
                {
                    Cloner.FillDefaults(c, 0);
                }
                return c;
            }
            finally
            {
                s_constructingFor = previous;
            }
        }

        internal static void RegisterComponent(Component c)
        {
            if (LifeOf(c.GetType()).Ticks)
            {
                s_ticking.Add(c);
            }
        }

        static readonly Dictionary<Type, List<Type>> s_required = new Dictionary<Type, List<Type>>();

        // Types named by [RequireComponent] on the type and its bases.
        internal static List<Type> RequiredComponents(Type type)
        {
            if (!s_required.TryGetValue(type, out List<Type> list))
            {
                list = new List<Type>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (CustomAttributeData a in t.GetCustomAttributesData())
                    {
                        if (a.AttributeType.Name != "RequireComponent")
                        {
                            continue;
                        }
                        foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                        {
                            if (arg.Value is Type rt && !rt.IsAbstract && !rt.IsInterface && typeof(Component).IsAssignableFrom(rt))
                            {
                                list.Add(rt);
                            }
                        }
                    }
                }
                s_required[type] = list;
            }
            return list;
        }

        // ---- Activation: Awake once when first active, OnEnable/OnDisable as active-and-enabled changes ----

        static int s_deferDepth;
        static readonly List<Component> s_pending = new List<Component>();
        static readonly HashSet<Component> s_pendingSet = new HashSet<Component>(ReferenceEqualityComparer.Instance);

        internal static void BeginDefer()
        {
            s_deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--s_deferDepth > 0)
            {
                return;
            }
            s_deferDepth = 0;
            while (s_pending.Count > 0)
            {
                Component[] list = s_pending.ToArray();
                s_pending.Clear();
                s_pendingSet.Clear();
                foreach (Component c in list)
                {
                    SyncComponent(c);
                }
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                SyncComponent(c);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                SyncTree(child.m_go);
            }
        }

        internal static void SyncComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (s_deferDepth > 0)
            {
                if (s_pendingSet.Add(c))
                {
                    s_pending.Add(c);
                }
                return;
            }
            GameObject go = c.m_go;
            Life life = LifeOf(c.GetType());
            bool active = go.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, life.Awake);
                if (c.m_destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool want = active && c.m_awoken && !c.m_destroying && (!(c is Behaviour b) || b.m_enabled);
            if (want && !c.m_enabledState)
            {
                c.m_enabledState = true;
                Call(c, life.OnEnable);
            }
            else if (!want && c.m_enabledState)
            {
                c.m_enabledState = false;
                Call(c, life.OnDisable);
            }
            if (!go.activeInHierarchy && c is MonoBehaviour mb)
            {
                Coroutines.StopAllOf(mb);
            }
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            Life life = LifeOf(so.GetType());
            so.m_awoken = true;
            Call(so, life.Awake);
            so.m_enabledState = true;
            Call(so, life.OnEnable);
        }

        // ---- Destroy ----

        sealed class PendingDestroy
        {
            public Object obj;
            public float due;
        }

        static readonly List<PendingDestroy> s_destroyQueue = new List<PendingDestroy>();

        internal static void QueueDestroy(Object obj, float t)
        {
            s_destroyQueue.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0f, t) });
        }

        static void ProcessDestroys()
        {
            // Destroys requested by OnDestroy callbacks are done in the same pass.
            for (int round = 0; round < 8 && s_destroyQueue.Count > 0; round++)
            {
                List<PendingDestroy> due = s_destroyQueue.FindAll(p => p.due <= Time.time + TimeEpsilon);
                if (due.Count == 0)
                {
                    break;
                }
                s_destroyQueue.RemoveAll(p => p.due <= Time.time + TimeEpsilon);
                foreach (PendingDestroy p in due)
                {
                    if (!p.obj.m_destroyed)
                    {
                        DestroyNow(p.obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed || obj.m_destroying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform tr)
            {
                Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_destroying = true;
                Life life = LifeOf(obj.GetType());
                if (obj.m_enabledState)
                {
                    obj.m_enabledState = false;
                    Call(obj, life.OnDisable);
                }
                if (obj.m_awoken)
                {
                    Call(obj, life.OnDestroy);
                }
                obj.m_destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> nodes = new List<GameObject>();
            Collect(root, nodes);
            root.m_destroying = true;
            foreach (GameObject g in nodes)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_enabledState)
                    {
                        c.m_enabledState = false;
                        Call(c, LifeOf(c.GetType()).OnDisable);
                    }
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAllOf(mb);
                    }
                }
            }
            foreach (GameObject g in nodes)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_awoken && !c.m_destroyed)
                    {
                        Call(c, LifeOf(c.GetType()).OnDestroy);
                    }
                }
            }
            foreach (GameObject g in nodes)
            {
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
                g.m_destroyed = true;
            }
            Transform parent = root.transform.m_parent;
            if (parent is object)
            {
                parent.m_children.Remove(root.transform);
            }
        }

        static void Collect(GameObject go, List<GameObject> nodes)
        {
            nodes.Add(go);
            foreach (Transform child in go.transform.m_children)
            {
                if (!child.m_go.m_destroyed)
                {
                    Collect(child.m_go, nodes);
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            c.m_destroying = true;
            Life life = LifeOf(c.GetType());
            if (c.m_enabledState)
            {
                c.m_enabledState = false;
                Call(c, life.OnDisable);
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAllOf(mb);
            }
            if (c.m_awoken)
            {
                Call(c, life.OnDestroy);
            }
            c.m_destroyed = true;
            c.m_go.m_components.Remove(c);
        }

        // ---- Methods called by name (StartCoroutine(string), Invoke) ----

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();

        // An instance method of that name taking no argument (value null) or one argument that accepts value.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            Type valueType = value?.GetType();
            var key = (type, name, valueType);
            if (s_methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo fallback = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.ContainsGenericParameters)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (value == null && ps.Length == 0)
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        if (value == null)
                        {
                            fallback = fallback ?? m;
                        }
                        else
                        {
                            found = m;
                            break;
                        }
                    }
                }
            }
            found = found ?? fallback;
            s_methods[key] = found;
            return found;
        }

        // ---- Invoke (scaled time) ----

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public float rate;
            public bool done;
        }

        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.time + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (e.owner == owner && e.name == name)
                {
                    e.done = true;
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.done)
                {
                    continue;
                }
                if (e.owner.m_destroyed)
                {
                    e.done = true;
                    continue;
                }
                if (Time.time + TimeEpsilon < e.due)
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    e.done = true;
                }
                MethodInfo m = FindMethod(e.owner.GetType(), e.name, null);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                    continue;
                }
                Call(e.owner, m);
            }
            s_invokes.RemoveAll(e => e.done);
        }

        // ---- Prefabs and scenes ----

        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        internal static GameObject FindPrefab(string path)
        {
            return s_prefabs.TryGetValue(Resources.NormalizePath(path), out GameObject go) && !go.m_destroyed ? go : null;
        }

        sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action build;
        }

        static readonly List<SceneEntry> s_scenes = new List<SceneEntry>();
        static SceneEntry s_activeScene;
        static SceneEntry s_pendingScene;
        static LoadSceneMode s_pendingMode;
        static bool s_loading;

        internal static Scene ActiveScene
        {
            get { return s_activeScene == null ? new Scene(-1, "") : new Scene(s_activeScene.index, s_activeScene.name); }
        }

        // SceneManager.LoadScene: as in Unity, the load is done later, at the end of the current frame (or of
        // the next one when called between frames), after the destroys, so the caller's code goes on safely.
        internal static void RequestScene(int buildIndex, string name, LoadSceneMode mode)
        {
            SceneEntry entry = FindScene(buildIndex, name);
            if (entry != null)
            {
                s_pendingScene = entry;
                s_pendingMode = mode;
            }
        }

        // For the host: loads the scene at once (Single), or at the end of the frame if called inside one.
        public static void LoadScene(int buildIndex)
        {
            SceneEntry entry = FindScene(buildIndex, null);
            if (entry == null)
            {
                return;
            }
            if (s_inFrame || s_loading)
            {
                s_pendingScene = entry;
                s_pendingMode = LoadSceneMode.Single;
                return;
            }
            s_pendingScene = null;
            DoLoad(entry, LoadSceneMode.Single);
        }

        static SceneEntry FindScene(int buildIndex, string name)
        {
            SceneEntry entry = s_scenes.Find(e => name == null ? e.index == buildIndex : e.name == name || e.name.EndsWith("/" + name));
            if (entry == null)
            {
                Debug.LogError("Scene '" + (name ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return entry;
        }

        static void DoLoad(SceneEntry entry, LoadSceneMode mode)
        {
            s_loading = true;
            try
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in s_gameObjects.ToArray())
                    {
                        if (!go.m_destroyed && go.transform.m_parent is null && !go.m_isPrefab)
                        {
                            DestroyNow(go);
                        }
                    }
                    s_gameObjects.RemoveAll(g => g.m_destroyed);
                    s_ticking.RemoveAll(c => c.m_destroyed);
                    s_activeScene = entry;
                }
                BeginDefer();
                try
                {
                    entry.build?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    EndDefer();
                }
            }
            finally
            {
                s_loading = false;
            }
        }
    }
}
