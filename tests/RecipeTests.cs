using System.Linq;
using CafeCanvas;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RecipeTests
    {
        static CafeController Cafe => MainSystemController.MainController.cafeController;

        static RecipeUIItem Row(string key) => Object.FindObjectsOfType<RecipeUIItem>().First(r => r.GetRelatedRecipe().recipeKey == key);

        [Fact]
        public void TheRecipeBookOpensARecipesDetailsAndEscapeGoesBackThenCloses()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look RecipeBook", "press e", "wait 1");
                PopupCanvasUIController popup = Object.FindObjectOfType<PopupCanvasUIController>();
                Assert.True(popup.coffeeRecipesPanel.activeSelf);
                Assert.Equal("Latte", Row("coffee_latte").recipeTitle.text);
                // The iced drink waits for the tutorial's achievement.
                Assert.True(Row("coffee_icedamericano").lockedObj.activeSelf);

                session.Run("click DetailsButton 2", "wait 1");
                RecipeDetails details = popup.coffeeRecipesDetailPanel.GetComponent<RecipeDetails>();
                Assert.True(popup.coffeeRecipesDetailPanel.activeSelf);
                Assert.False(popup.coffeeRecipesPanel.activeSelf);
                Assert.Equal("Espresso with steamed milk.", details.recipeDescription.text);
                Assert.Equal(new[] { " x 30 ml", " x 150 ml" }, details.requirementsUIItems.Select(r => r.amountText.text));

                // Back to the list; the sticky note now holds the recipe.
                session.Run("press escape", "wait 1");
                Assert.True(popup.coffeeRecipesPanel.activeSelf);
                Assert.False(popup.coffeeRecipesDetailPanel.activeSelf);
                StickyNotes note = Cafe._recipeBook.stickyNote;
                Assert.Equal("Latte", note.noteLabel.text);
                Assert.Equal("150 ml", note.noteLineDesc[1].text);

                session.Run("press escape", "wait 1");
                Assert.False(popup.coffeeRecipesPanel.activeSelf);
                Assert.False(MainSystemController.MainController.utilityController.isPopupCanvasOpen);
            }
        }
    }
}
