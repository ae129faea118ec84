// Stand-in for the Unity engine's Gizmos (UnityEngine).
namespace UnityEngine
{
    // Gizmos are drawn in the editor's scene view only: the calls keep the colour and draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
