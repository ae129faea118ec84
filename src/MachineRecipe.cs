/*
 * ScriptableObject asset describing one machine recipe: its output item, input items, base
 * quality, crafting time and the achievements it unlocks. It also carries a craftable flag that is
 * set and read at runtime. The Range attributes limit values only in the inspector.
 */
using UnityEngine;
using AchievementSystem;

[CreateAssetMenu(fileName = "New Machine Recipe", menuName = "BraraTra/MachineRecipe")]
public class MachineRecipe : ScriptableObject
{
    [Header("Crafting Output")]
    public InventoryItem outputItem;

    [Header("Crafting Needs")]
    public RecipeItemSet[] inputItem;

    [Range(1, 100)]
    public int baseQuality = 0;

    [Range(0.5f, 60f)]
    public float craftingTime;

    public Achievement[] achievementsToUnlock;

    /// <summary>
    /// A private field without SerializeField, so Unity does not save it into the asset.
    /// </summary>
    bool isCraftable = false;

    public bool GetCraftableStatus()
    {
        return isCraftable;
    }

    public void SetCraftableStatus(bool status)
    {
        isCraftable = status;
    }
}
