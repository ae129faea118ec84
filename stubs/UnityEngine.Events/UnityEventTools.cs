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
            // Kind 0 passes the event's own arguments, so on an event with arguments the
            // parameterless method is not found, unlike Unity's Void mode.
            unityEvent.AddPersistentCall(Make(call));
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            PersistentCall persistent = Make(call, 1);
            persistent.intArgument = argument;
            unityEvent.AddPersistentCall(persistent);
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            PersistentCall persistent = Make(call, 3);
            persistent.stringArgument = argument;
            unityEvent.AddPersistentCall(persistent);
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
