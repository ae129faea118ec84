// Stand-in for the Unity engine's CharacterController (UnityEngine).
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    // Moves its transform as told. The only contact it makes is with the ground: a downward move
    // stops on top of the highest solid collider under it (within stepOffset above its feet), so
    // it also walks up steps.
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;
        public float skinWidth = 0.08f;

        private Vector3 m_Velocity;
        private CollisionFlags m_Flags;

        public Vector3 velocity => m_Velocity;
        public bool isGrounded => (m_Flags & CollisionFlags.Below) != 0;

        internal override Bounds ComputeBounds()
        {
            return CapsuleBounds(center, radius, height, 1);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            Transform t = transform;
            Vector3 start = t.position;
            Bounds b = bounds;
            float feet = b.min.y;
            Vector3 target = start + motion;
            m_Flags = CollisionFlags.None;
            if (motion.y <= 0f)
            {
                Bounds moved = new Bounds(b.center + new Vector3(motion.x, 0f, motion.z), b.size);
                float? ground = GroundBelow(moved, feet + stepOffset);
                if (ground.HasValue && feet + motion.y <= ground.Value + skinWidth)
                {
                    target.y = start.y + Math.Max(ground.Value - feet, motion.y);
                    m_Flags = CollisionFlags.Below;
                }
            }
            t.position = target;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? (target - start) / dt : Vector3.zero;
            return m_Flags;
        }

        // Top of the highest solid collider under the footprint that is no higher than maxTop.
        private float? GroundBelow(Bounds footprint, float maxTop)
        {
            float? best = null;
            foreach (Collider c in Physics.Live())
            {
                if (c == this || c.isTrigger || c.transform.IsChildOf(transform) || Physics.GetIgnoreCollision(this, c))
                {
                    continue;
                }
                Bounds o = c.bounds;
                bool under = o.min.x < footprint.max.x && o.max.x > footprint.min.x && o.min.z < footprint.max.z && o.max.z > footprint.min.z;
                if (under && o.max.y <= maxTop && (!best.HasValue || o.max.y > best.Value))
                {
                    best = o.max.y;
                }
            }
            return best;
        }
    }
}
