/*
 * Shows or hides the hand-held map, with its canvas and zoom-mode UI always switched together, and
 * removes map dots after a delay.
 */
using UnityEngine;

public class MapSystem : MonoBehaviour
{
    public GameObject[] mapEdges;
    public GameObject[] locationList;
    public GameObject handMapCanvas;
    public GameObject handMapZoomModeUI;
    public Texture[] MapTexture;
    public void ActivateHandMap()
    {
        handMapCanvas.SetActive(true);
        handMapZoomModeUI.SetActive(true);
    }
    public void DeactivateHandMap()
    {
        handMapCanvas.SetActive(false);
        handMapZoomModeUI.SetActive(false);
    }

    public void redDotDestroyer(GameObject _dot, float time)
    {
        // The time is in seconds; the object is destroyed once that delay has passed.
        Destroy(_dot, time);
    }

}
