// Stand-in for uGUI's layout and effect components (UnityEngine.UI): LayoutRebuilder, ScrollRect, Shadow, Outline.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        // Nothing is laid out without a renderer.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class Shadow : UIBehaviour
    {
    }

    public class Outline : Shadow
    {
    }
}
