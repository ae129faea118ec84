// Stand-in for the Unity engine's RectTransform (UnityEngine): a Transform placed in its parent's rectangle by anchors and pivot.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        // The pivot's position relative to the anchors' reference point in the parent's rectangle.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReference();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect();
                float width = m_SizeDelta.x + parentRect.width * (m_AnchorMax.x - m_AnchorMin.x);
                float height = m_SizeDelta.y + parentRect.height * (m_AnchorMax.y - m_AnchorMin.y);
                return new Rect(-m_Pivot.x * width, -m_Pivot.y * height, width, height);
            }
        }

        /// <summary>
        /// A parent that is not a RectTransform gives an empty rect here; in Unity a root Canvas
        /// takes the screen's size.
        /// </summary>
        Rect ParentRect()
        {
            RectTransform parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
        }

        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }
    }
}
