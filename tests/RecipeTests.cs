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

        [Fact]
        public void ASaleToggleTakesARecipeOffTheMenuAndTheSaveKeepsItButEspressoStaysOnSale()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look RecipeBook", "press e", "wait 1", "click SaleToggle 1", "click SaleToggle 2");
                Assert.False(Cafe.GetRecipeByKey("coffee_latte").GetRecipeSaleStatus());
                Assert.True(Row("coffee_latte").saleToggle.offObject.activeSelf);
                // Customers order only what is on sale: espresso and latte are off, filter coffee is left.
                Assert.Equal("coffee_filtercoffee", Cafe.GetRandomCraftableRecipe(true).recipeKey);
                session.Run("press escape", "wait 1");
                session.SaveAtTheBed();

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                session.Run("look RecipeBook", "press e", "wait 1");
                Assert.True(Row("coffee_latte").saleToggle.offObject.activeSelf);
                Assert.True(Row("coffee_espresso").saleToggle.onObject.activeSelf);
                Assert.True(Row("coffee_filtercoffee").saleToggle.onObject.activeSelf);
            }
        }

        [Fact]
        public void TheTutorialsAchievementUnlocksTheIcedDrinksForCustomersAndTheWallMenu()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                GameObject iced = GameObject.Find("CafeWallMenu").transform.Find("WallMenu_coffee_icedamericano").gameObject;
                Assert.False(iced.activeSelf);
                Assert.Equal(3, Cafe.GetCraftableRecipeList().Count);

                session.SaveAtTheBed();
                Assert.Contains(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == "New coffee recipe unlocked!");
                // The frappe's base is blended, never ordered.
                Assert.Equal(new[] { "coffee_espresso", "coffee_latte", "coffee_filtercoffee", "coffee_icedamericano", "coffee_frappe" },
                    Cafe.GetCraftableRecipeList().Select(r => r.recipeKey));
                Assert.True(iced.activeSelf);
                Assert.Equal("5$", GameObject.Find("WallShort_coffee_icedamericano").GetComponent<TMPro.TMP_Text>().text);
            }
        }
    }
}
