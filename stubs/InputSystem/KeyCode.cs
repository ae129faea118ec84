// Stand-in for the Unity engine's KeyCode enum (UnityEngine), the values the code names.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        C = 99,
        D = 100,
        S = 115,
        W = 119,
        LeftShift = 304
    }
}
