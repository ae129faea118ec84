/*
 * Holds at most one item, subscribes to its DestroyRequest so the slot empties itself when the
 * item is destroyed, and raises SlotUpdated on every fill or clear.
 */
using UnityEngine;

public class ItemStorageSlot : MonoBehaviour
{
    
    public InteractableItem settedObject;
    
    public System.Action SlotUpdated;
    
    public void SetItemToSlot(InteractableItem item)
    {
        // An occupied slot or a null item is ignored, and no event fires.
        if (!settedObject && item)
        {
            settedObject = item;
            settedObject.DestroyRequest += RemoveItem;
            SlotUpdated?.Invoke();
        }
    }

    public bool IsEmpty()
    {
        if (settedObject == null)
        {
            return true;
        }

        return false;
    }

    public void RemoveItem()
    {
        if (settedObject)
        {
            settedObject.DestroyRequest -= RemoveItem;
            settedObject = null;
            SlotUpdated?.Invoke();
        }
        
    }
}
