/*
 * One recipe entry in the crafting menu. Selecting it sends the recipe to the feedback delegate
 * and lights a sufficient or an insufficient indicator, depending on
 * CraftingSystem.checkMaterials. deselect turns both indicators off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CraftingUIItem : MonoBehaviour
{
    InventoryManager _inventoryManager;


    public GameObject itemUIPrefab;
    public Transform groupParent;
    public GameObject selectionIndicator;
    public GameObject selectionInsufficientIndicator;



    [Header("Recipe")]
    public CraftingItem recipe;
    public List<InventoryUIItem> UIItems;

    craftSelectionFeedback selectionFeedback;



    public void init(CraftingItem _craftingRecipe, HoverItem _hover, craftSelectionFeedback _feedback, InventoryManager _manager)
    {

    }

    /// <summary>
    /// Behaves the same as the overload with no parameters. selectionFeedback is invoked without a
    /// null check, so it must be set before any selection.
    /// </summary>
    public void selectCraft(InventoryUIItem _item)
    {
        selectionFeedback.Invoke(recipe);
        if (MainSystemController.MainController._craftingSystem.checkMaterials(recipe))
        {
            selectionIndicator.SetActive(true);
        }
        else
        {
            selectionInsufficientIndicator.SetActive(true);
        }

    }

    /// <summary>
    /// Turns on one indicator without hiding the other, so deselect must run between selections or
    /// both could end up shown.
    /// </summary>
    public void selectCraft()
    {
        selectionFeedback.Invoke(recipe);
        if (MainSystemController.MainController._craftingSystem.checkMaterials(recipe))
        {
            selectionIndicator.SetActive(true);
        }
        else
        {
            selectionInsufficientIndicator.SetActive(true);
        }

    }

    public void deselect()
    {
        selectionIndicator.SetActive(false);
        selectionInsufficientIndicator.SetActive(false);
    }

    public void updateItemDatas()
    {

    }

}
