/*
 * Holds what a customer asked for, coffee recipes with cup sizes plus inventory items, and grades
 * a DeliveredOrder against it. CompareOrders turns each delivered container into a recipe and a
 * taste score through the cafe controller, then returns whether the delivery passes, the score and
 * the recipes it found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class CustomerOrder
{
    public List<CoffeeOrder> recipeOrders;
    public List<InventoryItem> itemOrders;

    /// <summary>
    /// Stores the given lists themselves, so later changes the caller makes to them show up here.
    /// </summary>
    public CustomerOrder(List<CoffeeOrder> recipeOrders, List<InventoryItem> itemOrders)
    {
        this.recipeOrders = recipeOrders;
        this.itemOrders = itemOrders;
    }

    public CustomerOrder()
    {
        recipeOrders = new List<CoffeeOrder>();
        itemOrders = new List<InventoryItem>();
    }

    public List<CoffeeOrder> GetRecipeOrders()
    {
        return recipeOrders;
    }

    public List<InventoryItem> GetItemOrders()
    {
        return itemOrders;
    }

    /// <summary>
    /// Matches only on whether a recipe is present: cup size and item orders are not checked, and
    /// one cup of a recipe satisfies several orders of it. For example, an order of latte and mocha
    /// against a latte cup scoring 80 and a mocha cup scoring 60 has matching counts and both
    /// recipes present, so it returns (true, 70). An empty order always fails, since it has either
    /// no cups or zero correct items.
    /// </summary>
    public (bool orderOkay, float recipeRatingTaste, List<CoffeeRecipe> recipeList) CompareOrders(
        DeliveredOrder customerOrder)
    {
        List<CoffeeRecipe> recipeList = new List<CoffeeRecipe>();

        CafeController cafecontroller = MainSystemController.MainController.cafeController;
        float averageTasteScore = 0;
        int containerCounter = 0;

        foreach (var recipe in customerOrder.CoffeeContainer)
        {
            var tempRecipe = cafecontroller.CalculateContainerRecipe(recipe);
            recipeList.Add(tempRecipe.Item1);
            averageTasteScore += tempRecipe.Item2;
            containerCounter++;
        }

        bool isOkay = true;
        int correctItems = 0;
        foreach (var recipe in recipeOrders)
        {
            if (!recipeList.Contains(recipe.coffeeRecipe))
                isOkay = false;
            else
                correctItems++;
        }

        if (recipeList.Count == recipeOrders.Count && isOkay && containerCounter != 0)
        {
            return (true, averageTasteScore/ containerCounter, recipeList);
        }
        else if(containerCounter != 0 && correctItems != 0)
        {
            // Partial match subtracts a penalty in integer math; e.g. 3 ordered, 2 correct: 100/3
            // = 33, times 1 = 33. All ordered but other cup counts: no penalty.
            var penaltyValue = 100/recipeOrders.Count * Mathf.Abs(recipeOrders.Count - correctItems);
            return (true, averageTasteScore/ containerCounter - penaltyValue, recipeList);
        }
        else
        {
            // Fails when no ordered recipe or no cup was delivered.
            return (false, 0, recipeList);
        }
    }

    //Returns percentage
    public float CalculateSimularityPercentage(CustomerOrder customerOrder)
    {
        return 0;
    }

    public void AddToCoffeeList(CoffeeOrder item)
    {
        recipeOrders.Add(item);
    }

    public void AddToItemList(InventoryItem item)
    {
        itemOrders.Add(item);
    }
}

[Serializable]
public class CoffeeOrder
{
    public CoffeeRecipe coffeeRecipe;
    public CupSize cupSize;

    public CoffeeOrder(CoffeeRecipe coffeeRecipe, CupSize cupSize)
    {
        this.coffeeRecipe = coffeeRecipe;
        this.cupSize = cupSize;
    }
}
