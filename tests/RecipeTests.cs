/*
 * End-to-end recipe tests that drive the game only through typed input lines (look, press, hold,
 * click, wait) sent by a Session. Each test then reads the live scene through the static
 * MainSystemController.MainController and FindObjectsOfType to check drinks, the recipe book, sale
 * toggles and unlocks. Every test starts with Session.NewCafe, and any that needs a save plays the
 * tutorial first. Each session sits in a using block, so disposing it deletes its save folder and
 * fails the test if the game logged an exception on the way.
 */
using System.Linq;
using CafeCanvas;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RecipeTests
    {
        /// <summary>
        /// Evaluated on every access rather than cached, so it always reaches the controller of the
        /// currently booted game, including after session.Restart().
        /// </summary>
        static CafeController Cafe => MainSystemController.MainController.cafeController;

        /// <summary>
        /// First throws when no row has the key, so call this only while the recipe book's list is
        /// open and its rows are in the scene.
        /// </summary>
        static RecipeUIItem Row(string key) => Object.FindObjectsOfType<RecipeUIItem>().First(r => r.GetRelatedRecipe().recipeKey == key);

        // The portafilter in hand: ground into, its shot pulled into the cup, the cup taken out.
        static string[] Shot(string cup) => new[] { "look GrinderOutputSlot", "wait 0.1", "press e", "wait 0.5", "look GrinderButton", "wait 0.1", "press e",
            "wait 3.5", "look Portafilter", "hold r 0.5", "look EspressoInputSlot", "wait 0.1", "press e", "wait 0.5", "look " + cup, "hold r 0.5",
            "look EspressoOutputSlot", "wait 0.1", "press e", "wait 0.5", "look EspressoButton", "wait 0.1", "press e", "wait 3.5", "look " + cup, "hold r 0.5" };

        /// <summary>
        /// Scores the contents of the named container against the recipes. GameObject.Find returns
        /// null for a missing or inactive object, and the GetComponent call then throws.
        /// </summary>
        static string Match(string cup)
        {
            (CoffeeRecipe recipe, float score) = Cafe.CalculateContainerRecipe(GameObject.Find(cup).GetComponent<Container>());
            // Joins key and score, e.g. "coffee_latte 100". A null recipe leaves an empty key, so
            // the result starts with a space and can never equal a recipe's expected string.
            return recipe?.recipeKey + " " + score;
        }

        /// <summary>
        /// No tutorial is played here, yet the iced americano still matches, so recipe matching
        /// does not depend on the recipe being unlocked.
        /// </summary>
        [Fact]
        public void FromTheStartTypedLinesMakeALatteAndAnIcedAmericanoThatMatchTheirRecipes()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // Power at the fuse box, beans held into the hopper for 5 s, and the portafilter
                // picked up, which Shot expects to be in hand.
                session.Run("look FuseBox", "wait 0.2", "press e", "wait 0.5",
                    "look CoffeeBag", "hold r 0.5", "look GrinderHopper", "wait 0.1", "hold r 5", "look HandMachineCounter", "wait 0.1", "press e", "wait 0.5",
                    "look Portafilter", "hold r 0.5");
                // Shot leaves the filled cup in hand, so the next line sets it down on a counter.
                session.Run(Shot("ShortCup"));
                session.Run("look EspressoCounter", "wait 0.1", "press e", "wait 0.5");
                // Checked before the milk goes in, so a latte failure can be told apart from a bad
                // shot.
                Assert.Equal("coffee_espresso 100", Match("ShortCup"));
                // Milk steamed at the wand, poured to the brim.
                session.Run("look MilkJug", "hold r 0.5", "look MilkWandSlot", "wait 0.1", "press e", "wait 0.5", "look MilkWandButton", "wait 0.2",
                    "press e", "wait 10.5", "look MilkJug", "hold r 0.5", "look ShortCup", "wait 0.1", "hold r+leftShift 3",
                    "look MilkWandSlot", "wait 0.1", "press e", "wait 0.5");
                Assert.Equal("coffee_latte 100", Match("ShortCup"));

                // The spent grounds knocked out, a second shot into the tall cup, ice scooped from the ice maker, water to the brim.
                session.Run("look Portafilter", "hold r 0.5", "look KnockBox", "wait 0.1", "press e", "wait 0.5");
                // Shot starts by grinding into the portafilter, which is why the grounds are
                // knocked out on the line before.
                session.Run(Shot("Cup"));
                // The tall cup goes on the counter for the ice, then onto the machine counter top
                // before it is carried to the faucet.
                session.Run("look Counter", "wait 0.1", "press e", "wait 0.5", "look IceScoop", "hold r 0.5", "look IceBin", "wait 0.2", "press e", "wait 0.5",
                    "look Cup", "wait 0.2", "hold r 6", "look MachineCounterTop", "wait 0.1", "press e", "wait 0.5",
                    "look Cup", "hold r 0.5", "look Faucet", "wait 0.1", "hold r+leftShift 5");
                Assert.Equal("coffee_icedamericano 100", Match("Cup"));
            }
        }

        [Fact]
        public void TheRecipeBookOpensARecipesDetailsAndEscapeGoesBackThenCloses()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // On a new cafe the book opens straight to the list panel.
                session.Run("look RecipeBook", "press e", "wait 1");
                PopupCanvasUIController popup = Object.FindObjectOfType<PopupCanvasUIController>();
                Assert.True(popup.coffeeRecipesPanel.activeSelf);
                Assert.Equal("Latte", Row("coffee_latte").recipeTitle.text);
                // The iced drink waits for the tutorial's achievement.
                Assert.True(Row("coffee_icedamericano").lockedObj.activeSelf);

                // What the details panel holds prints as it opens.
                System.IO.StringWriter screen = new System.IO.StringWriter();
                // Host output goes to a StringWriter so the text the game prints can be asserted
                // below.
                Play.Host.Output = screen;
                // Index 2 opens the latte, as the description checked below shows.
                session.Run("click DetailsButton 2", "wait 1");
                Assert.Contains("] Espresso with steamed milk.", screen.ToString());
                RecipeDetails details = popup.coffeeRecipesDetailPanel.GetComponent<RecipeDetails>();
                Assert.True(popup.coffeeRecipesDetailPanel.activeSelf);
                Assert.False(popup.coffeeRecipesPanel.activeSelf);
                Assert.Equal("Espresso with steamed milk.", details.recipeDescription.text);
                // One row per requirement in recipe order, each amount text starting with " x ".
                Assert.Equal(new[] { " x 30 ml", " x 120 ml" }, details.requirementsUIItems.Select(r => r.amountText.text));

                // Back to the list; the sticky note now holds the recipe.
                session.Run("press escape", "wait 1");
                Assert.True(popup.coffeeRecipesPanel.activeSelf);
                Assert.False(popup.coffeeRecipesDetailPanel.activeSelf);
                StickyNotes note = Cafe._recipeBook.stickyNote;
                Assert.Equal("Latte", note.noteLabel.text);
                // Index 1 is the note's second line, matching the 120 ml requirement.
                Assert.Equal("120 ml", note.noteLineDesc[1].text);

                // A second escape closes the whole popup canvas, not only the list.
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
                // The tutorial must come first: the bed refuses to save until its last step, and
                // it unlocks the iced drinks.
                session.PlayTheTutorial();
                session.Run("look RecipeBook", "press e", "wait 1", "click SaleToggle 1", "click SaleToggle 2", "click SaleToggle 4", "click SaleToggle 5");
                Assert.False(Cafe.GetRecipeByKey("coffee_latte").GetRecipeSaleStatus());
                Assert.True(Row("coffee_latte").saleToggle.offObject.activeSelf);
                // Customers order only what is on sale: espresso, latte and the iced drinks are off, filter coffee is left.
                Assert.Equal("coffee_filtercoffee", Cafe.GetRandomCraftableRecipe(true).recipeKey);
                session.Run("press escape", "wait 1");
                // Slot 2 keeps this save apart from the tutorial's save in slot 1.
                session.SaveAtTheBed(2);

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot2", "wait 3");
                session.Run("look RecipeBook", "press e", "wait 1");
                Assert.True(Row("coffee_latte").saleToggle.offObject.activeSelf);
                // After the load the espresso row shows on, while the latte keeps its off state.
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
                // GameObject.Find only returns active objects, so the hidden menu entry is reached
                // through its parent's Transform.Find.
                GameObject iced = GameObject.Find("CafeWallMenu").transform.Find("WallMenu_coffee_icedamericano").gameObject;
                Assert.False(iced.activeSelf);
                // Three craftable recipes on a new cafe; after the tutorial the list grows to
                // five.
                Assert.Equal(3, Cafe.GetCraftableRecipeList().Count);

                session.PlayTheTutorial();
                Assert.Contains(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == "New coffee recipe unlocked!");
                // The frappe's base is blended, never ordered.
                Assert.Equal(new[] { "coffee_espresso", "coffee_latte", "coffee_filtercoffee", "coffee_icedamericano", "coffee_frappe" },
                    Cafe.GetCraftableRecipeList().Select(r => r.recipeKey));
                Assert.True(iced.activeSelf);
                // The short price label exists only once the entry is active, which is why this
                // runs after the unlock.
                Assert.Equal("5$", GameObject.Find("WallShort_coffee_icedamericano").GetComponent<TMPro.TMP_Text>().text);

                // A frappe: milk blended into the frappe's mix, poured to the tall cup's brim, is the recipe's tall frappe.
                session.Run("look MilkCarton", "hold r 0.5", "look BlenderJug", "wait 0.1", "hold r+leftShift 7", "look CounterTop", "wait 0.1", "press e",
                    "wait 0.5", "look BlenderJug", "hold r 0.5", "look BlenderSlot", "wait 0.1", "press e", "wait 0.5", "look BlenderButton", "wait 0.1",
                    "press e", "wait 10.5", "look BlenderJug", "hold r 0.5", "look Cup", "wait 0.1", "hold r+leftShift 10");
                // Milk is poured into the jug for 7 s, blended for 10 s, then poured into the tall
                // cup for 10 s before scoring.
                Assert.Equal("coffee_frappe 100", Match("Cup"));
            }
        }
    }
}
