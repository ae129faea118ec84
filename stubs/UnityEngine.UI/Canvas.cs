// Stand-in for the Unity engine's Canvas and CanvasGroup (UnityEngine) and uGUI's CanvasScaler (UnityEngine.UI).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Only the world camera here; Unity's Canvas also has render mode and sorting.
    /// </summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
