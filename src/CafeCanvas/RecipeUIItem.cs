/*
 * Fills one recipe-book row from a CoffeeRecipe and keeps it in step with that recipe's unlock and
 * sale state. Initialize must run first: it stores the recipe, the details callback and the tab
 * controller, builds the achievement rows, hooks the sale toggle and ends by calling UpdateRecipe.
 * UpdateRecipe can be called again later to refresh the lock cover, the toggle and each
 * achievement row.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace CafeCanvas
{
    /// <summary>
    /// One recipe row in the recipe book: icon, name, lock state, the achievements that unlock it
    /// and, once unlocked, the toggle that puts it on sale.
    /// </summary>
    public class RecipeUIItem : MonoBehaviour
    {
        [Header("Recipe Properties")] public Image recipeIcon;
        public TMP_Text recipeTitle;
        public GameObject lockedObj;
        public ToggleFunction saleToggle;

        [Space]
        [Header("Achievements")] public GameObject achUIItemPrefab;
        public Transform achParent;
        public GameObject recipeAchObj;
        public TMP_Text recipeAchTooltipDisc;

        private CoffeeRecipe _recipe;
        private Action<CoffeeRecipe> _detailsAction;
        private RecipeTabController _tabController;
        private List<RecipeTabAchiUIItem> achUIItems = new List<RecipeTabAchiUIItem>();

        /// <summary>
        /// Achievement rows are reused by index; rows beyond the recipe's list are hidden.
        /// </summary>
        public void Initialize(CoffeeRecipe recipe, Action<CoffeeRecipe> detailsAction, RecipeTabController tabController)
        {
            _recipe = recipe;
            _detailsAction = detailsAction;
            _tabController = tabController;

            recipeIcon.sprite = recipe.recipeImage;
            // The key is the recipe key plus "_name" in the Items table, so a recipe key of latte
            // looks up latte_name; while the lookup is pending, the title is set once it
            // completes.
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", recipe.recipeKey + "_name");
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

            for (int i = 0; i < recipe.achievementsToUnlock.Length; i++)
            {
                if (achUIItems.Count <= i)
                {
                    achUIItems.Add(Instantiate(achUIItemPrefab, achParent).GetComponent<RecipeTabAchiUIItem>());
                }

                achUIItems[i].rootRecipe = this;
                achUIItems[i].gameObject.SetActive(true);
                achUIItems[i].Initialize(recipe.achievementsToUnlock[i]);
            }

            // For example, after a recipe with five achievements, one with three reuses rows 0 to
            // 2 and this loop hides rows 3 and 4; the list never shrinks.
            for (int i = recipe.achievementsToUnlock.Length; i < achUIItems.Count; i++)
            {
                achUIItems[i].gameObject.SetActive(false);
            }

            recipeAchObj.SetActive(false);
            // Assigning rather than adding replaces the handler from any earlier Initialize, so
            // calling it again never stacks clicks.
            saleToggle.onToggleClicked = SaleToggleClicked;
            UpdateRecipe();
        }

        public CoffeeRecipe GetRelatedRecipe()
        {
            return _recipe;
        }

        public void UpdateRecipe()
        {
            bool isUnlocked = _recipe.GetRecipeStatus();
            lockedObj.SetActive(!isUnlocked);
            saleToggle.gameObject.SetActive(isUnlocked);
            // The toggle takes the sale status even while it is hidden for a locked recipe.
            saleToggle.ToggleFunctionCall(_recipe.GetRecipeSaleStatus());

            // Indexing by the recipe's achievement count relies on Initialize having created at
            // least that many rows.
            for (int i = 0; i < _recipe.achievementsToUnlock.Length; i++)
            {
                achUIItems[i].isUnlocked(_recipe.achievementsToUnlock[i].GetAchievementStatus());
            }
        }

        /// <summary>
        /// Called by the row's details button.
        /// </summary>
        public void DetailsButton()
        {
            // Nothing happens if Initialize was given no callback.
            _detailsAction?.Invoke(_recipe);
        }

        /// <summary>
        /// The cafe controller flips the sale status and shows it on the toggle.
        /// </summary>
        private void SaleToggleClicked()
        {
            _tabController.ChangeRecipeSaleStatus(_recipe, saleToggle);
        }
    }
}
