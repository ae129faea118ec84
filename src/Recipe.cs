using System;
using UnityEngine;

/// <summary>
/// Recipe is a object that holds all information about recipe and by this way beverage.
/// Create page can be accessed by right click on Project, Create -> Recipe
/// </summary>
[CreateAssetMenu(fileName = "New Recipe", menuName = "BraraTra/Recipe")]
public class CoffeeRecipe : ScriptableObject
{
    public Sprite recipeImage;

    public string recipeTitle;
    public string recipeKey;
    [TextArea]
    public string recipeDescription;
    [Range(1f, 100f)]
    public int baseQuality;

    /// <summary>
    /// Recipe hardness defaults to 1.
    /// </summary>
    public int recipeHardness = 1;

    public float craftTime;

    public bool canBeOrdered = true;
    public bool listOnRecipeBook = true;

    [Space]
    [Header("Crafting Needs")]

    // To keep all information about the crafting, the items and such
    public CoffeeRecipe parentRecipe;

    // This is here because not all cups are same size. 
    [SerializeField]
    public SizeDetail[] sizeDetails;

    [Space]
    public bool isShakeNeeded;
    public InventoryItem shakeItem;
    public bool isMixerNeeded;
    public InventoryItem mixerItem;

    public bool isIcedCoffee;

    /// <summary>
    /// Built from the cup capacities as they are when the asset is created.
    /// </summary>
    string _infoBoxText = "Short Cup Amount: " + CupData.ShortCupData.capacity + " ml \n Tall Cup Amount: " + CupData.TallCupData.capacity + " ml \n Grande Cup Amount: " + CupData.GrandeCupData.capacity + " ml \n Venti Cup Amount: " + CupData.VentiCupData.capacity + " ml";

    public AchievementSystem.Achievement[] achievementsToUnlock;

    private bool isUnlocked = false;
    private bool isOnSale = true;

    public bool GetRecipeStatus()
    {
        return isUnlocked;
    }

    public bool GetRecipeSaleStatus()
    {
        return isOnSale;
    }

    public void SetRecipeStatus(bool status)
    {
        isUnlocked = status;
    }

    public void SetRecipeSaleStatus(bool status)
    {
        isOnSale = status;
    }

    /// <summary>
    /// Aims to get size detail specific for given cup.
    /// </summary>
    /// <param name="cupSize">The cup size to select cup detail</param>
    /// <returns> Object of detail class os selected cup  </returns>
    public SizeDetail GetSizeDetails(CupSize cupSize)
    {
        foreach (SizeDetail sizeDetail in sizeDetails)
        {
            if (sizeDetail.cupSize == cupSize)
            {
                return sizeDetail;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when the recipe has no entry for that size, which cannot be told apart from a real
    /// price of 0.
    /// </summary>
    public int GetSizePrice(CupSize cupSize)
    {
        foreach (SizeDetail sizeDetail in sizeDetails)
        {
            if (sizeDetail.cupSize == cupSize)
            {
                return sizeDetail.GetCupPrice();
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns an array that holds sizes that given recipe can be created at
    /// </summary>
    /// <returns> An array that holds sizes that given recipe can be created with</returns>
    public CupSize[] GetPossibleCupSizes()
    {
        CupSize[] sizes = new CupSize[sizeDetails.Length];
        for (int i = 0; i < sizeDetails.Length; i++)
        {
            sizes[i] = sizeDetails[i].cupSize;
        }
        return sizes;
    }

    /// <summary>
    /// Returns a randomly selected cup size from all of possible cup sizes
    /// </summary>
    /// <returns> Randomly selected cup size.</returns>
    public CupSize GetRandomCupSize()
    {
        // Throws an exception if sizeDetails is empty, because Range(0, 0) returns 0.
        CupSize[] possibleCups = GetPossibleCupSizes();
        int rndIndex = UnityEngine.Random.Range(0, possibleCups.Length);
        return possibleCups[rndIndex];
    }
}

/// <summary>
/// SizeDetail is the entity style data class that holds 
/// information such as price, cup size and
/// for what cup what items are needed to craft a recipe.
/// </summary>
[Serializable]
public class SizeDetail
{
    /// <summary>
    /// A variable indicates specific cup size
    /// </summary>
    public CupSize cupSize;

    /// <summary>
    /// A variable indicates price
    /// </summary>
    public int price;

    /// <summary>
    /// Holds item data which is needed to create a certain beverage
    /// </summary>
    public RecipeItemSet[] recipeItems;

    string infoBoxMessage = "";

    /// <summary>
    /// Returns price of certain cup size
    /// </summary>
    /// <returns> Price of given cupSize</returns>
    public int GetCupPrice()
    {
        return price;
    }
}



/// <summary>
/// RecipeItemSet is an entity that holds
/// item type and amount needed to craft a recipe
/// </summary>
[Serializable]
public class RecipeItemSet
{
    /// <summary>
    /// Holds type of item that is needed to create a recipe
    /// </summary>
    public InventoryItem item;

    public float amount;
}
