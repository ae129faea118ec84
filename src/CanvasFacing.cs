/*
 * Turns this object toward the main camera every frame and scales it by distance from the camera.
 * While the player is cleaning a table it keeps its last pose.
 */
using UnityEngine;

public class CanvasFacing : MonoBehaviour
{

    public Camera _mainCam;
    public float minScale = 0.3f;
    public float maxScale = 1;
    void Awake()
    {
        _mainCam=Camera.main;
    }

    void Update()
    {
        if (!MainSystemController.MainController.utilityController.isPlayerTableCleaning)
        {
            transform.LookAt(_mainCam.transform);
            // LookAt points the forward axis at the camera, and the half turn makes the front face
            // it.
            transform.Rotate(0, 180, 0);

            float distance = Vector3.Distance(transform.position, _mainCam.transform.position);
            if (distance > 6)
            {
                transform.localScale = new Vector3(maxScale, maxScale, maxScale);
            }
            else if (distance < 1)
            {
                transform.localScale = new Vector3(minScale, minScale, minScale);
            }
            else
            {
                // At distance 3.5 the factor is (3.5-1)/6 ≈ 0.42, which gives a scale of about
                // 0.59.
                var a_r = Mathf.Lerp(0.3f, 1, (distance - 1) / 6);
                transform.localScale = new Vector3(a_r, a_r, a_r);
            }
        }
    }
}
