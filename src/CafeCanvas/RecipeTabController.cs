/*
 * Lists the cafe's coffee recipes as rows and connects them to the cafe controller. On Start it
 * builds a row for each recipe marked listOnRecipeBook and subscribes in both directions. The
 * cafe's RecipeStatusUpdated refreshes all rows, and toggle changes sent through
 * ChangeRecipeSaleStatus are forwarded to the cafe's ChangeRecipeSaleStatus. OnDestroy removes
 * both subscriptions. Initialize syncs the sale toggles with the given on-sale list, and
 * DetailsButtonFunction switches the popup from the list to the detail panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CafeCanvas
{
    public class RecipeTabController : MonoBehaviour
    {
        public Action<CoffeeRecipe, ToggleFunction> RecipeStatusChanged;
        public RecipeDetails detailsTab;

        public GameObject UIItemPrefab;

        [Space] 
        public Transform contentBox;

        List<RecipeUIItem> RecipeUIItems = new List<RecipeUIItem>();

        private void Start()
        {
            SetRecipes(MainSystemController.MainController.cafeController.coffeeRecipeList.ToArray());
        }

        public void Initialize(List<CoffeeRecipe> recipesOnSale)
        {
            // First turns off the toggle of every row whose recipe status is true, then turns on
            // only the ones in recipesOnSale, so recipes missing from the list end up off.
            foreach (var recipeUIs in RecipeUIItems)
            {
                if (recipeUIs.GetRelatedRecipe().GetRecipeStatus())
                {
                    recipeUIs.saleToggle.ToggleFunctionCall(false);
                }
            }

            foreach (var recipe in recipesOnSale)
            {
                if (recipe.GetRecipeStatus())
                {
                    SetRecipeSaleStatus(recipe);
                }
            }
        }

        public void DetailsButtonFunction(CoffeeRecipe recipe)
        {
            // The list popup closes first, then the detail panel is filled, then the detail popup
            // opens.
            MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().CloseCoffeeRecipes(false);
            detailsTab.Initialize(recipe);
            MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().OpenCoffeeRecipesDetail();
        }

        public void UpdateRecipeStatuses()
        {
            foreach (var recipeUIs in RecipeUIItems)
            {
                recipeUIs.UpdateRecipe();
            }
        }

        public void ChangeRecipeSaleStatus(CoffeeRecipe recipe, ToggleFunction toggle)
        {
            RecipeStatusChanged?.Invoke(recipe, toggle);
        }

        private void SetRecipes(CoffeeRecipe[] recipeList)
        {
            for (int i = 0; i < recipeList.Length; i++)
            {
                if (recipeList[i].listOnRecipeBook)
                {
                    if (RecipeUIItems.Count > i)
                    {
                        RecipeUIItems[i].Initialize(recipeList[i], DetailsButtonFunction, this);
                    }
                    else
                    {
                        RecipeUIItem recipeui = Instantiate(UIItemPrefab, contentBox).GetComponent<RecipeUIItem>();
                        RecipeUIItems.Add(recipeui);
                        recipeui.Initialize(recipeList[i], DetailsButtonFunction, this);
                    }
                }
            }
            
            // The subscriptions are added here, so they happen once from Start and are matched by
            // the removals in OnDestroy.
            MainSystemController.MainController.cafeController.RecipeStatusUpdated += UpdateRecipeStatuses;
            RecipeStatusChanged += MainSystemController.MainController.cafeController.ChangeRecipeSaleStatus;
        }

        private void SetRecipeSaleStatus(CoffeeRecipe recipe)
        {
            foreach (var recipeUIs in RecipeUIItems)
            {
                // Matches by reference; every row for that recipe gets its toggle turned on.
                if (recipeUIs.GetRelatedRecipe() == recipe)
                {
                    recipeUIs.saleToggle.ToggleFunctionCall(true);
                }
            }
        }

        private void OnDestroy()
        {
            MainSystemController.MainController.cafeController.RecipeStatusUpdated -= UpdateRecipeStatuses;
            RecipeStatusChanged -= MainSystemController.MainController.cafeController.ChangeRecipeSaleStatus;
        }
    }
}
