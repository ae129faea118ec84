// Stand-in for the Unity engine's ScriptableObject (UnityEngine).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        // Creates the asset and calls its Awake and OnEnable.
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillDefaults(so, 0);
            Engine.AwakeAsset(so);
            return so;
        }
    }
}
