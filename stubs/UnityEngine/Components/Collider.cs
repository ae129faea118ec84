// Stand-in for the Unity engine's Collider, BoxCollider, SphereCollider and CapsuleCollider (UnityEngine).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool isTrigger;
        internal readonly int m_PhysicsId;

        public Collider()
        {
            m_PhysicsId = Physics.Register(this);
        }

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        // Axis-aligned world box of the shape.
        public Bounds bounds => ComputeBounds();

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool IsLive => this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            // Returns the closest point on the collider's world bounding box, not on the shape
            // itself as in Unity, so for a rotated box or a capsule the result can lie outside the
            // collider.
            return bounds.ClosestPoint(position);
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // World center of a local point, scaled and turned with the transform.
        internal Vector3 WorldCenter(Vector3 localCenter)
        {
            return transform.TransformPoint(localCenter);
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }

        // Capsule along a local axis (0 x, 1 y, 2 z): its segment ends widened by the radius.
        internal Bounds CapsuleBounds(Vector3 localCenter, float radius, float height, int direction)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 axis = direction == 0 ? t.right : (direction == 2 ? t.forward : t.up);
            float axisScale = Math.Abs(s[direction]);
            float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Math.Max(height * axisScale * 0.5f, r);
            Vector3 ext = new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z)) * (half - r) + new Vector3(r, r, r);
            return new Bounds(WorldCenter(localCenter), ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds ComputeBounds()
        {
            Transform t = transform;
            Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return new Bounds(WorldCenter(center), 2f * Physics.WorldExtents(half, t.right, t.up, t.forward));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * MaxAbs(s.x, MaxAbs(s.y, s.z));
            }
        }

        internal override Bounds ComputeBounds()
        {
            float d = WorldRadius * 2f;
            return new Bounds(WorldCenter(center), new Vector3(d, d, d));
        }

        // A point inside the sphere is returned as it is.
        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter(center);
            Vector3 offset = position - c;
            float r = WorldRadius;
            return offset.magnitude <= r ? position : c + offset.normalized * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds ComputeBounds()
        {
            return CapsuleBounds(center, radius, height, direction);
        }
    }
}
