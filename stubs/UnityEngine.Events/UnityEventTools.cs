// Stand-in for the Unity editor's UnityEventTools (UnityEditor.Events), which wires inspector listeners; the host uses it to build scenes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(Make(call));
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentCall(Make(call));
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            PersistentCall c = Make(call, 1);
            c.intArgument = argument;
            unityEvent.AddPersistentCall(c);
        }

        public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument)
        {
            PersistentCall c = Make(call, 2);
            c.floatArgument = argument;
            unityEvent.AddPersistentCall(c);
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            PersistentCall c = Make(call, 3);
            c.stringArgument = argument;
            unityEvent.AddPersistentCall(c);
        }

        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            PersistentCall c = Make(call, 4);
            c.boolArgument = argument;
            unityEvent.AddPersistentCall(c);
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object
        {
            PersistentCall c = Make(call, 5);
            c.objectArgument = argument;
            unityEvent.AddPersistentCall(c);
        }

        static PersistentCall Make(Delegate call, int argumentKind = 0)
        {
            UnityEngine.Object target = call.Target as UnityEngine.Object;
            if (target == null)
            {
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.");
            }
            return new PersistentCall
            {
                target = target,
                methodName = call.Method.Name,
                hasArgument = argumentKind != 0,
                argumentKind = argumentKind
            };
        }
    }
}
