// Stand-in for the Unity engine's NavMeshAgent (UnityEngine.AI).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // No navigation mesh: the agent walks straight to its destination at speed, each frame after
    // the Update callbacks, and stops within stoppingDistance. The path is then done (hasPath
    // false). A disabled or inactive agent stands still and loses its path.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;

        private static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();
        private Vector3 m_Destination;
        private Vector3 m_Velocity;
        private float m_Remaining;
        private bool m_HasPath;

        static NavMeshAgent()
        {
            Engine.FrameTick += StepAll;
        }

        public NavMeshAgent()
        {
            s_Agents.Add(this);
        }

        public bool hasPath => m_HasPath;
        public float remainingDistance => m_Remaining;
        public Vector3 velocity => isActiveAndEnabled ? m_Velocity : Vector3.zero;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_Remaining = Vector3.Distance(transform.position, target);
            m_HasPath = true;
            return true;
        }

        private static void StepAll()
        {
            s_Agents.RemoveAll(a => a == null);
            foreach (NavMeshAgent agent in s_Agents.ToArray())
            {
                if (agent != null)
                {
                    agent.Step(Time.deltaTime);
                }
            }
        }

        private void Step(float dt)
        {
            if (!isActiveAndEnabled)
            {
                m_HasPath = false;
                m_Velocity = Vector3.zero;
                return;
            }
            m_Velocity = Vector3.zero;
            if (!m_HasPath || isStopped)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float travel = Mathf.Min(speed * dt, dist - stoppingDistance);
            if (travel > 0f)
            {
                Vector3 dir = to / dist;
                transform.position = travel >= dist ? m_Destination : pos + dir * travel;
                // Velocity jumps to full speed in one step, where Unity's agent speeds up and
                // slows down by its acceleration setting.
                m_Velocity = dt > 0f ? dir * (travel / dt) : Vector3.zero;
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (updateRotation && flat.sqrMagnitude > 1e-8f)
                {
                    // The agent faces its direction of travel at once, where Unity turns it
                    // gradually at its angularSpeed.
                    transform.rotation = Quaternion.LookRotation(flat);
                }
                dist = travel >= dist ? 0f : dist - travel;
            }
            m_Remaining = dist;
            if (dist <= stoppingDistance + 1e-4f)
            {
                m_HasPath = false;
            }
        }
    }
}
