using UnityEngine;

/// <summary>
/// The older building mode, still read by the building colliders. While isBuildingEnabled is true
/// the player cannot interact with anything. Crafted items are placed through the pickup ghost
/// instead, like items used from the inventory.
/// </summary>
public class BuildManager : MonoBehaviour
{
    public bool isBuildingEnabled;
    public string TerrainCollisionTag = "Ground";

    [Header("Placement Height")]
    public float posYFactor;
    public float requiredObjectPosY_1;
    public float requiredObjectPosY_2;
    public float requiredObjectPosY_3;

    /// <summary>
    /// No building list is kept here, so the id selects nothing; the mode only blocks interaction
    /// until DeactivateBuildingmode.
    /// </summary>
    public void ActivateBuildingmode(int buildingId)
    {
        isBuildingEnabled = true;
    }

    /// <summary>
    /// The crafted item is already in the inventory, so it is used from there and lands in the
    /// player's hand ready to place.
    /// </summary>
    public void ActivateBuildingmode(InventoryItem item)
    {
        MainSystemController.MainController._inventoryManager.UseItem(item);
    }

    public void DeactivateBuildingmode()
    {
        isBuildingEnabled = false;
        posYFactor = 0;
    }
}
