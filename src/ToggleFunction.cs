using System;
using UnityEngine;

/// <summary>
/// A two-state UI switch. ToggleFunctionCall only shows a state and raises nothing; a click is
/// passed on through onToggleClicked, and the listener decides the new state and shows it.
/// </summary>
public class ToggleFunction : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;

    public Action onToggleClicked;

    public void ToggleFunctionCall(bool status)
    {
        if (onObject)
        {
            onObject.SetActive(status);
        }

        if (offObject)
        {
            offObject.SetActive(!status);
        }
    }

    /// <summary>
    /// Called by the toggle's button.
    /// </summary>
    public void ToggleClicked()
    {
        onToggleClicked?.Invoke();
    }
}
