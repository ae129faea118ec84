// Stand-in for the first-person controller kit's CameraMovement component (global).
using UnityEngine;

/// <summary>
/// Marks the camera rig the player controller looks up; the look itself is done elsewhere.
/// </summary>
public class CameraMovement : MonoBehaviour
{
}
