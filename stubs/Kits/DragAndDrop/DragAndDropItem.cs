// Stand-in for the drag-and-drop kit's DragAndDropItem component (global), with the game's item
// field that the component carries.
using UnityEngine;

/// <summary>
/// A draggable UI item and the inventory item it shows.
/// </summary>
public class DragAndDropItem : MonoBehaviour
{
    public InventoryItem correspondingItem;
}
