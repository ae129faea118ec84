// Stand-in for the first-person controller kit's AnimateLean component (global).
using UnityEngine;

/// <summary>
/// Keeps the lean the controller asks for: x toward a wall side, y down for a slide or up for a
/// climb.
/// </summary>
public class AnimateLean : MonoBehaviour
{
    [HideInInspector]
    public Vector2 lean;

    public void SetLean(Vector2 lean)
    {
        this.lean = lean;
    }
}
