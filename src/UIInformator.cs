/*
 * Shows informativeUIElement only while this transform has no active direct children, and hides it
 * as soon as one becomes active.
 */
using UnityEngine;

public class UIInformator : MonoBehaviour
{
    public GameObject informativeUIElement;

    private void Update()
    {
        // activeInHierarchy is checked first so SetActive is called only when the state actually
        // needs to change.
        if (ChildCountActive(this.transform) > 0)
        {
            if (informativeUIElement.activeInHierarchy)
            {
                informativeUIElement.SetActive(false);
            }
        }
        else if(ChildCountActive(this.transform) == 0)
        {
            if (!informativeUIElement.activeInHierarchy)
            {
                informativeUIElement.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts direct children only, by their own activeSelf flag, so a child counts even when an
    /// ancestor is inactive.
    /// </summary>
    public int ChildCountActive(Transform t)
    {
        int activeCount = 0;
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf == true)
                activeCount++;
        }

        return activeCount;
    }
}
