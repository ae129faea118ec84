// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A listener wired in the inspector: a target object and a method name, with an optional
    // fixed argument. It is serialized, so Instantiate copies it and points it at the clone.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public Object objectArgument;
        public string stringArgument;
        public float floatArgument;
        public int intArgument;
        public bool boolArgument;
        public int argumentKind;

        internal void Invoke(object[] eventArgs)
        {
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            object[] args = eventArgs;
            if (hasArgument)
            {
                switch (argumentKind)
                {
                    case 1: args = new object[] { intArgument }; break;
                    case 2: args = new object[] { floatArgument }; break;
                    case 3: args = new object[] { stringArgument }; break;
                    case 4: args = new object[] { boolArgument }; break;
                    default: args = new object[] { objectArgument }; break;
                }
            }
            MethodInfo method = FindMethod(target.GetType(), methodName, args.Length);
            if (method == null)
            {
                Debug.LogError("Missing method " + methodName + " on " + target.GetType().Name);
                return;
            }
            method.Invoke(target, args);
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // Inspector listeners are serialized; runtime listeners (AddListener) are not, as in Unity.
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls;

        protected void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (m_Calls == null)
            {
                m_Calls = new List<Delegate>();
            }
            m_Calls.Add(call);
        }

        protected void InvokeAll(object[] args, Action<Delegate> invokeRuntime)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls.ToArray())
                {
                    try
                    {
                        call.Invoke(args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
            if (m_Calls != null)
            {
                foreach (Delegate call in m_Calls.ToArray())
                {
                    try
                    {
                        invokeRuntime(call);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal void AddPersistentCall(PersistentCall call)
        {
            if (m_PersistentCalls == null)
            {
                m_PersistentCalls = new List<PersistentCall>();
            }
            m_PersistentCalls.Add(call);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokeAll(new object[0], d => ((UnityAction)d)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }
}
