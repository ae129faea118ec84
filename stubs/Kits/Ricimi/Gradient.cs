// Stand-in for the UI kit's Gradient effect (Ricimi).
using UnityEngine;

namespace Ricimi
{
    /// <summary>
    /// A colour gradient over a UI graphic; nothing is drawn.
    /// </summary>
    public class Gradient : MonoBehaviour
    {
    }
}
