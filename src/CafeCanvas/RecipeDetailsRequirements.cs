/*
 * Shows one ingredient row of the recipe panel: the localized item name from the "Items" table,
 * the item icon and the amount in ml. RecipeDetails finds rows by the stored item and calls
 * UpdateRequirement when the cup size changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace CafeCanvas
{
    public class RecipeDetailsRequirements : MonoBehaviour
    {
        public TMP_Text title;
        public Image icon;
        public TMP_Text amountText;

        public InventoryItem item;

        public void Initialize(RecipeItemSet set)
        {
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", set.item.getName());
            if (nameOp.IsDone)
            {
                title.text = nameOp.Result;
            }
            else
            {
                nameOp.Completed += o =>
                {
                    title.text = nameOp.Result;
                };
            }
            icon.sprite = set.item.itemImage;
            // An amount of 30 shows as " x 30 ml"; UpdateRequirement uses the same format.
            amountText.text = " x " + set.amount + " ml";

            item = set.item;
            gameObject.SetActive(true);
        }

        public void UpdateUIItem(float amount)
        {
        }

        public void UpdateRequirement(float amount)
        {
            amountText.text = " x " + amount + " ml";
        }
    }
}
