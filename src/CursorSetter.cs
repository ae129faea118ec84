/*
 * Each frame, image is shown or hidden to match whether refImage is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorSetter : MonoBehaviour
{
    public Image refImage;
    public Image image;

    void Update()
    {
        image.enabled = refImage.enabled;
    }
}
