/*
 * Shows one order row in the UI and tracks whether it has been completed. The row holds either a
 * coffee in a given cup size or an inventory item with an amount. Each Initialize overload reads
 * the display name from Unity Localization, stores what was ordered, sets orderType, resets the
 * completion indicator and activates the row. A name that is not ready at once arrives through a
 * Completed callback that rewrites the label. CompleteOrder sets the flag that GetCompletionStatus
 * reports.
 */
using TMPro;
using UnityEngine;

public class OrderUIItem : MonoBehaviour
{
    public TMP_Text orderName, orderAmount;
    public GameObject completionIndicator, notReady;

    public CoffeeRecipe recipe;
    public CupSize cupSize;
    public InventoryItem item;

    bool isCompleted = false;

    /// <summary>
    /// Cached localized names, so UpdateRecipeName can rebuild the label no matter which of the two
    /// lookups finishes last.
    /// </summary>
    private string recipeNetName = "";
    private string cupSizeNetName = "";

    public enum OrderType
    {
        coffee,
        item
    }

    public OrderType orderType;

    public void Initialize(CoffeeRecipe recipe, CupSize cupSize)
    {
        string cupSizeKey = "";

        // Maps the enum to a key in the UI Text table; for example, CupSize.tallCup looks up
        // "Tall".
        if (cupSize == CupSize.shortCup)
        {
            cupSizeKey = "Short";
        }
        else if (cupSize == CupSize.tallCup) { cupSizeKey = "Tall"; }
        else if (cupSize == CupSize.grandeCup) { cupSizeKey = "Grande"; }
        else if (cupSize == CupSize.ventiCup) { cupSizeKey = "Venti"; }

        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", cupSizeKey);
        // Result is read right away only when the lookup already finished. Otherwise the callback
        // stores the name and redraws the label.
        if (nameOp.IsDone)
        {
            cupSizeNetName = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                cupSizeNetName = nameOp.Result;
                UpdateRecipeName();
            };
        }

        string recipeKey = recipe.recipeKey+"_name";
        var nameOp2 = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", recipeKey);
        if (nameOp2.IsDone)
        {
            recipeNetName = nameOp2.Result;
        }
        else
        {
            nameOp2.Completed += o =>
            {
                recipeNetName = nameOp2.Result;
                UpdateRecipeName();
                
            };
        }

        // Either name may still be empty at this point. The callbacks and the UpdateRecipeName
        // call a quarter second later fill in the label.
        orderName.text = cupSizeNetName + " - " + recipeNetName;
        Invoke("UpdateRecipeName", 0.25f);
        orderAmount.text = "1";
        this.gameObject.SetActive(true);
        ResetOrder();

        this.recipe = recipe;
        this.cupSize = cupSize;
        this.orderType = OrderType.coffee;
    }

    public void UpdateRecipeName()
    {
        orderName.text = cupSizeNetName + " - " + recipeNetName;
    }

    /// <summary>
    /// Item orders show the localized name with a count; for example, amount 3 gives "&lt;name&gt;
    /// x3", and orderAmount shows "3".
    /// </summary>
    public void Initialize(InventoryItem itm, int amount)
    {
        string internalname = itm.getName();
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", internalname);
        if (nameOp.IsDone)
        {
            orderName.text = nameOp.Result + " x" + amount.ToString();
        }
        else
        {
            nameOp.Completed += o =>
            {
                orderName.text = nameOp.Result + " x" + amount.ToString();
            };
        }
        
        orderAmount.text = amount.ToString();
        ResetOrder();
        this.gameObject.SetActive(true);

        this.item = itm;
        this.orderType = OrderType.item;
    }

    public void CompleteOrder()
    {
        if (completionIndicator != null)
        {
            completionIndicator.SetActive(true);
        }
        isCompleted = true;
    }

    public void ResetOrder()
    {
        if (completionIndicator)
        {
            completionIndicator.SetActive(false);
            isCompleted = false;
        }
    }

    public bool GetCompletionStatus()
    {
        return isCompleted;
    }
}
