// Stand-in for the Unity engine's SystemInfo (UnityEngine).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }
}
