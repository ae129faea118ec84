// Stand-in for the off-screen indicator kit's OffScreenIndicator component (global).
using UnityEngine;

/// <summary>
/// Draws arrows toward off-screen targets; nothing is drawn here.
/// </summary>
public class OffScreenIndicator : MonoBehaviour
{
}
