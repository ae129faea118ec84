// Stand-in for uGUI's Graphic, MaskableGraphic, Image and Text (UnityEngine.UI): drawn elements kept as data.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        // Raised whenever the text of a label (Text or TMP_Text) changes; the host prints it.
        public static event Action<Component, string> AnyTextChanged;
        // Raised as a label comes on screen or leaves it; the host prints the ones that came on screen.
        public static event Action<Component> AnyLabelShownOrHidden;

        [SerializeField] protected string m_Text = "";

        protected virtual void OnEnable()
        {
            RaiseShownOrHidden(this);
        }

        protected virtual void OnDisable()
        {
            RaiseShownOrHidden(this);
        }

        internal static void RaiseShownOrHidden(Component label)
        {
            AnyLabelShownOrHidden?.Invoke(label);
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                RaiseTextChanged(this, value);
            }
        }

        internal static void RaiseTextChanged(Component label, string text)
        {
            Action<Component, string> handler = AnyTextChanged;
            if (handler != null)
            {
                handler(label, text);
            }
        }
    }
}
