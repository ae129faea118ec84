// Stand-in for the Unity engine's Component and Behaviour (UnityEngine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;

        /// <summary>
        /// Unlike Unity, which throws when gameObject is read in a script's constructor or field
        /// initializer, this stub hands back the object being built.
        /// </summary>
        public Component()
        {
            // Lets constructor bodies of components reach their GameObject, as the engine sets it first.
            m_go = Engine.s_constructingFor;
        }

        public GameObject gameObject
        {
            get { return m_go; }
        }

        public Transform transform
        {
            get { return m_go.transform; }
        }

        internal override string GetObjectName()
        {
            return m_go is null ? base.GetObjectName() : m_go.name;
        }

        internal override void SetObjectName(string value)
        {
            if (m_go is null)
            {
                base.SetObjectName(value);
            }
            else
            {
                m_go.name = value;
            }
        }

        public string tag
        {
            get { return m_go.tag; }
            set { m_go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_go.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_go.GetComponentsInChildren<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!m_destroyed && !(m_go is null))
                {
                    Engine.SyncComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !(m_go is null) && m_go.activeInHierarchy; }
        }
    }
}
