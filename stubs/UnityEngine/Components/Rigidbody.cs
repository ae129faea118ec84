// Stand-in for the Unity engine's Rigidbody, ForceMode and Collision (UnityEngine).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    // Not simulated: forces change the stored velocities, nothing moves the body by itself.
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += Change(force, mode);
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(torque, mode), maxAngularVelocity);
            }
        }

        // Force and Impulse are divided by the mass; Force and Acceleration act for one step.
        private Vector3 Change(Vector3 v, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                v /= Math.Max(mass, 1e-7f);
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                v *= Time.deltaTime;
            }
            return v;
        }
    }

    // What one side of a contact is told about the other.
    public class Collision
    {
        internal Collision(Collider other, Collider self)
        {
            collider = other;
            Rigidbody a = other.attachedRigidbody, b = self.attachedRigidbody;
            rigidbody = a;
            relativeVelocity = (b == null ? Vector3.zero : b.velocity) - (a == null ? Vector3.zero : a.velocity);
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public Vector3 relativeVelocity { get; }
        // The body's object when the other side has one, as in the engine.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }
}
