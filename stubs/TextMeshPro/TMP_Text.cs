// Stand-in for TextMeshPro's text components (TMPro): TMP_Text, TextMeshProUGUI, FontStyles, TextAlignmentOptions.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        LowerCase = 8,
        UpperCase = 16,
        SmallCaps = 32,
        Strikethrough = 64,
        Superscript = 128,
        Subscript = 256,
        Highlight = 512
    }

    /// <summary>
    /// Values run 0 to 11 here; in TextMeshPro each member combines horizontal and vertical
    /// alignment flags (TopLeft is 257), so stored numbers differ.
    /// </summary>
    public enum TextAlignmentOptions
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
        Justified,
        Midline,
        Baseline
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public FontStyles fontStyle = FontStyles.Normal;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;

        protected virtual void OnEnable()
        {
            Text.RaiseShownOrHidden(this);
        }

        protected virtual void OnDisable()
        {
            Text.RaiseShownOrHidden(this);
        }

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (m_text == value)
                {
                    return;
                }
                m_text = value;
                Text.RaiseTextChanged(this, value);
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
