// Stand-in for the Unity engine's Physics queries and contact messages (UnityEngine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
    }

    // No simulation: queries test the world-space bounds of enabled colliders on active objects,
    // and each fixed step compares overlapping pairs with the step before to send the
    // OnTrigger*/OnCollision* messages.
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool queriesHitTriggers { get; set; } = true;

        private static readonly List<Collider> s_Colliders = new List<Collider>();
        private static readonly HashSet<long> s_Ignored = new HashSet<long>();
        private static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int s_NextId;

        private class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;
        }

        static Physics()
        {
            Engine.FixedTick += Step;
        }

        internal static int Register(Collider collider)
        {
            s_Colliders.Add(collider);
            return ++s_NextId;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        // Hits sorted by distance. Like the engine, a ray does not hit a collider it starts inside.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            if (dir == Vector3.zero)
            {
                return hits.ToArray();
            }
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                if (b.Contains(origin))
                {
                    continue;
                }
                if (Slab(origin, dir, b.min, b.max, out float enter, out int axis) && enter <= maxDistance)
                {
                    // The point, normal and distance are taken on the world bounding box. For a
                    // sphere, capsule or rotated box, Unity reports them on the shape itself, so
                    // they can differ here.
                    hits.Add(MakeHit(c, origin + dir * enter, AxisNormal(axis, dir), enter));
                }
            }
            // Sorted by distance here, but Unity's RaycastAll gives its hits in no guaranteed
            // order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // The capsule is swept as its axis-aligned box. Colliders it already overlaps are hit at
        // distance 0 with the normal against the sweep.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 r = new Vector3(radius, radius, radius);
            Vector3 lo = Vector3.Min(point1, point2) - r;
            Vector3 hi = Vector3.Max(point1, point2) + r;
            Vector3 half = (hi - lo) * 0.5f;
            Vector3 center = lo + half;
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                Vector3 min = b.min - half;
                Vector3 max = b.max + half;
                if (Inside(center, min, max))
                {
                    hits.Add(MakeHit(c, Vector3.zero, -dir, 0f));
                }
                else if (dir != Vector3.zero && Slab(center, dir, min, max, out float enter, out int axis) && enter <= maxDistance)
                {
                    // The point is the bounding box's closest point to the swept box's centre at
                    // the entry distance, not the contact point on the shape that Unity reports.
                    hits.Add(MakeHit(c, b.ClosestPoint(center + dir * enter), AxisNormal(axis, dir), enter));
                }
            }
            // Sorted by distance here, but Unity's CapsuleCastAll gives its hits in no guaranteed
            // order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // Also stops trigger messages between the two, as in the engine.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null)
            {
                return;
            }
            long key = Key(collider1, collider2);
            if (ignore)
            {
                s_Ignored.Add(key);
            }
            else
            {
                s_Ignored.Remove(key);
            }
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            return collider1 != null && collider2 != null && s_Ignored.Contains(Key(collider1, collider2));
        }

        // Axis-aligned extents of a box with these half sizes along the given unit axes.
        internal static Vector3 WorldExtents(Vector3 half, Vector3 right, Vector3 up, Vector3 forward)
        {
            return new Vector3(
                Math.Abs(right.x) * half.x + Math.Abs(up.x) * half.y + Math.Abs(forward.x) * half.z,
                Math.Abs(right.y) * half.x + Math.Abs(up.y) * half.y + Math.Abs(forward.y) * half.z,
                Math.Abs(right.z) * half.x + Math.Abs(up.z) * half.y + Math.Abs(forward.z) * half.z);
        }

        // Enabled colliders on active objects; destroyed ones are dropped from the list.
        internal static List<Collider> Live()
        {
            s_Colliders.RemoveAll(c => c == null);
            var live = new List<Collider>();
            foreach (Collider c in s_Colliders)
            {
                if (c.IsLive)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        private static IEnumerable<Collider> Query(int layerMask, QueryTriggerInteraction qti)
        {
            bool triggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger))
                {
                    yield return c;
                }
            }
        }

        private static RaycastHit MakeHit(Collider c, Vector3 point, Vector3 normal, float distance)
        {
            return new RaycastHit { m_Collider = c, point = point, normal = normal, distance = distance };
        }

        private static Vector3 AxisNormal(int axis, Vector3 dir)
        {
            Vector3 n = Vector3.zero;
            n[axis] = dir[axis] > 0f ? -1f : 1f;
            return n;
        }

        private static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        // Ray against an axis-aligned box: the entry distance and the axis of the entered face.
        private static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter, out int axis)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Math.Min(exit, t2);
            }
            return enter <= exit && enter >= 0f;
        }

        private static long Key(Collider a, Collider b)
        {
            int x = Math.Min(a.m_PhysicsId, b.m_PhysicsId);
            int y = Math.Max(a.m_PhysicsId, b.m_PhysicsId);
            return ((long)x << 32) | (uint)y;
        }

        // A pair gets messages when one side has a Rigidbody or is a CharacterController (triggers),
        // or when one side has a non-kinematic Rigidbody (collisions).
        private static bool CanTouch(Collider a, Collider b, Rigidbody ra, Rigidbody rb, bool trigger)
        {
            if (a.gameObject == b.gameObject || (ra != null && ra == rb))
            {
                return false;
            }
            if (trigger)
            {
                return ra != null || rb != null || a is CharacterController || b is CharacterController;
            }
            return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        private static void Step()
        {
            List<Collider> live = Live();
            int n = live.Count;
            var bounds = new Bounds[n];
            var bodies = new Rigidbody[n];
            var movers = new List<int>();
            for (int i = 0; i < n; i++)
            {
                bounds[i] = live[i].bounds;
                bodies[i] = live[i].attachedRigidbody;
                if (bodies[i] != null || live[i] is CharacterController)
                {
                    movers.Add(i);
                }
            }

            var current = new Dictionary<long, Contact>();
            foreach (int i in movers)
            {
                for (int j = 0; j < n; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Layers are not checked here, so colliders on any two layers can touch. Unity
                    // also filters contacts by its layer collision matrix.
                    if (i == j || !bounds[i].Intersects(bounds[j]))
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    // When either side is a trigger, the pair counts as a trigger contact and gets
                    // no collision messages.
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (current.ContainsKey(key) || s_Ignored.Contains(key) || !CanTouch(a, b, bodies[i], bodies[j], trigger))
                    {
                        continue;
                    }
                    current[key] = new Contact { a = a, b = b, trigger = trigger };
                }
            }

            Dictionary<long, Contact> previous = s_Contacts;
            s_Contacts = current;
            // Like the engine, no exit is sent for a collider that was disabled, deactivated or
            // destroyed while touching.
            foreach (var pair in previous)
            {
                Contact c = pair.Value;
                bool same = current.TryGetValue(pair.Key, out Contact now) && now.trigger == c.trigger;
                if (!same && c.a.IsLive && c.b.IsLive)
                {
                    Send(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (var pair in current)
            {
                bool stay = previous.TryGetValue(pair.Key, out Contact before) && before.trigger == pair.Value.trigger;
                string kind = pair.Value.trigger ? "OnTrigger" : "OnCollision";
                Send(pair.Value, kind + (stay ? "Stay" : "Enter"));
            }
        }

        private static void Send(Contact c, string message)
        {
            bool trigger = c.trigger;
            Deliver(c.a, message, trigger ? (object)c.b : new Collision(c.b, c.a));
            Deliver(c.b, message, trigger ? (object)c.a : new Collision(c.a, c.b));
        }

        // To the collider's GameObject and to its Rigidbody's if that is another one. Disabled
        // MonoBehaviours get the message too, as in the engine.
        private static void Deliver(Collider self, string message, object arg)
        {
            if (self == null)
            {
                return;
            }
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb == null)
                    {
                        continue;
                    }
                    MethodInfo m = FindMethod(mb.GetType(), message);
                    if (m == null)
                    {
                        continue;
                    }
                    try
                    {
                        m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
        }

        // The most derived method of that name taking no argument or the message's argument.
        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            Type arg = name.StartsWith("OnTrigger") ? typeof(Collider) : typeof(Collision);
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name == name && (p.Length == 0 || (p.Length == 1 && p[0].ParameterType == arg)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }
    }
}
