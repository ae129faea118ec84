// Stand-in for the drag-and-drop kit's DragAndDropCell component (global).
using System;
using UnityEngine;

/// <summary>
/// A UI cell items can be dropped on; dropEvent is the game's handler for a dropped item.
/// </summary>
public class DragAndDropCell : MonoBehaviour
{
    public Action<DragAndDropItem> dropEvent;
}
