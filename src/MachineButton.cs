/*
 * Fires the inspector-configured UnityEvent on each interaction; Reset marks the object as a
 * machine button, tags it Interactable and puts it on layer 17.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider))]
public class MachineButton : InteractableItem
{
    #region Variables
    public UnityEvent buttonEvent;
    

    #endregion

    #region OverrideMethods
    public override void interactObject()
    {
       buttonEvent?.Invoke();    
    }
    #endregion

    #region HelpMethods
    void Reset()
    {

        _type = interactableType.machineButton;
        tag = "Interactable";
        gameObject.layer = 17;
    }
    #endregion
}
