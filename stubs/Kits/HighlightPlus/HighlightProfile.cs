// Stand-in for the highlight kit's HighlightProfile asset (HighlightPlus).
using UnityEngine;

namespace HighlightPlus
{
    /// <summary>
    /// A saved set of highlight settings an effect can load.
    /// </summary>
    public class HighlightProfile : ScriptableObject
    {
    }
}
