// Stand-in for the highlight kit's HighlightEffect component (HighlightPlus).
using UnityEngine;

namespace HighlightPlus
{
    /// <summary>
    /// An outline/glow on an object. Keeps whether it is highlighted and the profile last loaded;
    /// nothing is drawn.
    /// </summary>
    public class HighlightEffect : MonoBehaviour
    {
        public bool highlighted;
        public HighlightProfile profile;

        public void ProfileLoad(HighlightProfile profile)
        {
            this.profile = profile;
        }
    }
}
