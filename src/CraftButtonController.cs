/*
 * Pairs a craft button with a recipe and switches the button's interactable state on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftButtonController : MonoBehaviour
{
    public Button craftButton;
    public CraftingItem recipe;

    public void setCraftableStatus(bool _status)
    {
        craftButton.interactable = _status;
    }

}
