// Stand-in for the radial menu kit's RMF_RadialMenu component (global).
using UnityEngine;

/// <summary>
/// A radial menu's selection settings, kept as set.
/// </summary>
public class RMF_RadialMenu : MonoBehaviour
{
    public bool useLazySelection = true;
    public bool useSelectionFollower = true;
    public RectTransform selectionFollowerContainer;
}
