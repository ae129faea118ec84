/*
 * Fills the recipe detail panel for one coffee recipe. Initialize clears the panel and loads the
 * localized name and description. It builds ingredient rows from the recipe's first size entry,
 * enables a size button for each size the recipe offers and shows the blend and shake markers. It
 * then selects the first enabled size button and sets the cup sprites for iced or hot recipes.
 * Later, ChangeCupSize rewrites the shown amounts for another size by matching ingredients to the
 * existing rows. GenerateStickyNote hands the current recipe and size to the recipe book's sticky
 * note.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace CafeCanvas
{
    public class RecipeDetails : MonoBehaviour
    {
        public ButtonSelectionGroup buttonGroup;

        [Header("UI Object")] public TMP_Text
            recipeTitle,
            recipeDescription;

        public Image recipeIcon;
        public GameObject blendObject;
        public GameObject shakeObject;
        public SelectionButton[] sizeButtons;

        [Header("Recipe Content")] public GameObject requirementUIPrefab;
        public Transform detailContentBox;
        public List<RecipeDetailsRequirements> requirementsUIItems;
        /// <summary>
        /// Both are set at the end of Initialize and read by ChangeCupSize and GenerateStickyNote.
        /// </summary>
        private CoffeeRecipe currentRecipe;
        private int currentCupSize;
        
        [Header("Cup Sprites")]
        public Image[] cupIcons;
        public Sprite[] icedCupIcons;
        public Sprite[] hotCupIcons;
        public GameObject[] nonSelectableObj;

        public void Initialize(CoffeeRecipe recipe)
        {
            // All rows are hidden, and every size button is deselected and disabled, so nothing
            // from a previous recipe remains; the rows used below are turned back on by their own
            // Initialize.
            DeactivateDetails();
            DeactivateSizeButtons();
            var nameKey = (recipe.recipeKey + "_name");
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", nameKey);
            if (nameOp.IsDone)
            {
                recipeTitle.text = nameOp.Result;
            }
            else
            {
                nameOp.Completed += o =>
                {
                    recipeTitle.text = nameOp.Result;
                };
            }
            var desKey = (recipe.recipeKey + "_description");
            var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", desKey);
            if (nameOp2.IsDone)
            {
                recipeDescription.text = nameOp2.Result;
            }
            else
            {
                nameOp2.Completed += o =>
                {
                    recipeDescription.text = nameOp2.Result;
                };
            }
            recipeIcon.sprite = recipe.recipeImage;
            
            // Rows come from sizeDetails[0], so other sizes can only update amounts for items that
            // appear in this first entry. Existing rows are reused by index, and new ones are
            // instantiated only when the list is too short.
            for (int i = 0; i < recipe.sizeDetails[0].recipeItems.Length; i++)
            {
                if (requirementsUIItems.Count <= i)
                {
                    RecipeDetailsRequirements ing = Instantiate(requirementUIPrefab, detailContentBox)
                        .GetComponent<RecipeDetailsRequirements>();
                    requirementsUIItems.Add(ing);
                    ing.Initialize(recipe.sizeDetails[0].recipeItems[i]);
                }
                else
                {
                    requirementsUIItems[i].Initialize(recipe.sizeDetails[0].recipeItems[i]);
                }
            }

            // Each offered size makes its button interactable; sizes not listed stay disabled from
            // DeactivateSizeButtons.
            foreach (var detail in recipe.sizeDetails)
            {
                SetCupSize(detail.cupSize);
            }

            if (recipe.isMixerNeeded)
            {
                blendObject.SetActive(true);
                // Moving the marker to the last sibling puts it after the other children in its
                // layout.
                blendObject.transform.SetAsLastSibling();
            }
            else
            {
                blendObject.SetActive(false);
            }

            if (recipe.isShakeNeeded)
            {
                shakeObject.SetActive(true);
                shakeObject.transform.SetAsLastSibling();
            }
            else
            {
                shakeObject.SetActive(false);
            }
            
            gameObject.SetActive(true);

            // Picks the first interactable button in sizeButtons order, which SetCupSize maps as
            // short, tall, grande, venti.
            buttonGroup.selectButton(FindSmallestAvailableSize());
            // Records the first size entry's cup size as an int for the sticky note.
            currentCupSize = (int)recipe.sizeDetails[0].cupSize;
            currentRecipe = recipe;
            UpdateCupImages(recipe.isIcedCoffee);
        }

        public void ChangeCupSize(int index)
        {
            // For the chosen size, each item's amount is pushed to the active row that shows that
            // item. GetRelatedRequirement returns null when no active row matches, so every item
            // of this size must also be in sizeDetails[0].
            foreach (var reqSet in currentRecipe.GetSizeDetails((CupSize)index).recipeItems)
            {
                RecipeDetailsRequirements rr = GetRelatedRequirement(reqSet.item);
                rr.UpdateRequirement(reqSet.amount);
            }

            currentCupSize = index;
        }

        private RecipeDetailsRequirements GetRelatedRequirement(InventoryItem item)
        {
            foreach (var reqUI in requirementsUIItems)
            {
                if (reqUI.gameObject.activeInHierarchy)
                {
                    if (reqUI.item == item)
                    {
                        return reqUI;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps each cup size to a fixed button slot, index 0 through 3; any other value leaves all
        /// buttons unchanged.
        /// </summary>
        private void SetCupSize(CupSize size)
        {
            switch (size)
            {
                case CupSize.shortCup:
                    sizeButtons[0]._button.interactable = true;
                    break;
                case CupSize.tallCup:
                    sizeButtons[1]._button.interactable = true;
                    break;
                case CupSize.grandeCup:
                    sizeButtons[2]._button.interactable = true;
                    break;
                case CupSize.ventiCup:
                    sizeButtons[3]._button.interactable = true;
                    break;
            }
        }

        private SelectionButton FindSmallestAvailableSize()
        {
            foreach (var b in sizeButtons)
            {
                if (b._button.interactable)
                {
                    return b;
                }
            }

            Debug.Log("button is null");
            return null;
        }

        private void DeactivateDetails()
        {
            foreach (var ings in requirementsUIItems)
            {
                ings.gameObject.SetActive(false);
            }
        }

        private void DeactivateSizeButtons()
        {
            foreach (var size in sizeButtons)
            {
                size.deselect();
                size._button.interactable = false;
            }
        }

        /// <summary>
        /// Sprites are taken by the same index from the iced or hot array, so each array needs at
        /// least as many entries as cupIcons.
        /// </summary>
        private void UpdateCupImages(bool isIced)
        {
            if (isIced)
            {
                for (int i = 1; i < cupIcons.Length; i++)
                {
                    cupIcons[i].sprite = icedCupIcons[i];
                }
            }
            else
            {
                for (int i = 0; i < cupIcons.Length; i++)
                {
                    cupIcons[i].sprite = hotCupIcons[i];
                }
            }
        }

        public void GenerateStickyNote()
        {
            MainSystemController.MainController.cafeController._recipeBook.stickyNote.LoadRecipe(currentRecipe,
                currentCupSize);
        }
    }
}
