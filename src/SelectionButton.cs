/*
 * Toggles a selection indicator and an optional glow object on a button: select and deselect
 * switch the indicator, and SetGlow switches the glow, skipping it when it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Ricimi;
using DG.Tweening;
using TMPro;

public class SelectionButton : MonoBehaviour
{
    public CleanButton _button;
    public GameObject indicator;
    public GameObject glowObject;

    void Awake()
    {
    }
    public void select()
    {
        indicator?.SetActive(true);
    }
    public void deselect()
    {
        indicator?.SetActive(false);
    }
    public void SetGlow(bool g)
    {
        if (glowObject != null)
        {
            glowObject.SetActive(g);
        }
    }
}
