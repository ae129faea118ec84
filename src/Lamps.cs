/*
 * Keeps a set of extra light animation objects in step with lampStatus. Update activates them
 * every frame while the lamp is on and deactivates them while it is off. ChangeStatus only sets
 * the flag, so the objects change on the next Update.
 */
using UnityEngine;

public class Lamps : MonoBehaviour
{
    public bool lampStatus = false;
    public GameObject[] lightExtraAnimation = null;

    void Update()
    {
        if (lampStatus) {
            if(lightExtraAnimation.Length != 0) {
                for (int i = 0; i < lightExtraAnimation.Length; i++) {
                    // Checking activeInHierarchy first avoids calling SetActive when nothing would
                    // change. An object under an inactive parent still reports inactive, though,
                    // so it receives SetActive(true) every frame.
                    if (!lightExtraAnimation[i].activeInHierarchy) {
                        lightExtraAnimation[i].SetActive(true);
                    }
                }
            }
        }
        else {
            if (lightExtraAnimation.Length != 0) {
                for (int i = 0; i < lightExtraAnimation.Length; i++) {
                    if (lightExtraAnimation[i].activeInHierarchy) {
                        lightExtraAnimation[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void ChangeStatus(bool status) {
        lampStatus = status;
    }
}
