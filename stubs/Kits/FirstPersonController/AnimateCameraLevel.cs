// Stand-in for the first-person controller kit's AnimateCameraLevel component (global).
using UnityEngine;

/// <summary>
/// Marks the camera level rig the player controller looks up.
/// </summary>
public class AnimateCameraLevel : MonoBehaviour
{
}
