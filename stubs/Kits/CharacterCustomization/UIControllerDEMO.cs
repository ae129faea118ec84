// Stand-in for the character customization kit's UIControllerDEMO component (global).
using UnityEngine;

/// <summary>
/// The customization panel. Its sliders are not modelled, so refreshing them from the character
/// has nothing to do.
/// </summary>
public class UIControllerDEMO : MonoBehaviour
{
    public Transform FaceEditPanel;

    public void CustomizerSystemDataUpdater()
    {
    }
}
