// The cafe's recipes (CoffeeRecipe data) and what shows them: the recipe book with its popup (rows with
// sale toggles, the details panel), the sticky note and the wall menu, as the scene file would hold them.
using System.Collections.Generic;
using CafeCanvas;
using HighlightPlus;
using Ricimi;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    /// <summary>
    /// Turns the recipe data into CoffeeRecipe assets with their sizes and ingredient amounts,
    /// hands them to the CafeController, and then builds the recipe book, its popup, the sticky
    /// note and the wall menu. Item is public so the shop's own items reuse the same lookup or
    /// creation step.
    /// </summary>
    public static class Recipes
    {
        // Espresso, a milk drink, a filter coffee, an iced drink and a blended one; the iced drink and the
        // blended one are unlocked by the tutorial's achievement. The drinks fill their cups to the brim (short 150 ml,
        // tall 250 ml); the blended mix is measured as the blender sizes it (354 ml a tall one).
        public static void Build(Transform canvas)
        {
            // A CafeController and a SaveSystem must already be in the scene before Build runs,
            // because later lines write into both.
            CafeController cafe = Object.FindObjectOfType<CafeController>();
            SaveSystem save = Object.FindObjectOfType<SaveSystem>();
            // Only the first achievement is used. It is the single unlock of the iced drink, the
            // frappe base and the frappe. An empty achievement list makes this index throw.
            AchievementSystem.Achievement tutorial = GameData.Achievements()[0];
            // Each tuple is (save, item identifier, millilitres). The espresso is 30 ml at price 3
            // in a short cup.
            CoffeeRecipe espresso = Recipe("Espresso", "coffee_espresso", false, null, Size(CupSize.shortCup, 3, (save, "espresso", 30f)));
            // The short latte is 30 + 120 = 150 ml, a full short cup. The tall one is 60 + 190 =
            // 250 ml, a full tall cup.
            CoffeeRecipe latte = Recipe("Latte", "coffee_latte", false, null,
                Size(CupSize.shortCup, 5, (save, "espresso", 30f), (save, "steamedmilk", 120f)),
                Size(CupSize.tallCup, 6, (save, "espresso", 60f), (save, "steamedmilk", 190f)));
            CoffeeRecipe filter = Recipe("Filter Coffee", "coffee_filtercoffee", false, null, Size(CupSize.tallCup, 4, (save, "coffee_filtercoffee", 200f)));
            // The ice counts toward the fill. Short is 30 + 70 + 50 = 150 ml and tall is 30 + 170
            // + 50 = 250 ml.
            CoffeeRecipe iced = Recipe("Iced Americano", "coffee_icedamericano", true, tutorial,
                Size(CupSize.shortCup, 5, (save, "espresso", 30f), (save, "water", 70f), (save, "ice", 50f)),
                Size(CupSize.tallCup, 6, (save, "espresso", 30f), (save, "water", 170f), (save, "ice", 50f)));
            // The blender turns the mix of the frappe's base into its mixer item, which the ordered frappe holds.
            CoffeeRecipe frappeBase = Recipe("Frappe Mix", "coffee_frappe_mix", true, tutorial,
                Size(CupSize.tallCup, 0, (save, "espresso", 30f), (save, "milk", 200f), (save, "ice", 124f)));
            // The base is made only through the blender. Its price is 0, and guests cannot order
            // it.
            frappeBase.canBeOrdered = false;
            // With this flag cleared, BuildWallMenu skips the base, so it gets no wall entry.
            frappeBase.listOnRecipeBook = false;
            frappeBase.isMixerNeeded = true;
            // Item either finds the existing "frappe" item or creates one. That item is what the
            // blender turns the 30 + 200 + 124 = 354 ml mix into.
            frappeBase.mixerItem = Item(save, "frappe");
            CoffeeRecipe frappe = Recipe("Frappe", "coffee_frappe", true, tutorial, Size(CupSize.tallCup, 7, (save, "frappe", 250f)));
            frappe.parentRecipe = frappeBase;
            frappe.isMixerNeeded = true;
            // This is the same InventoryItem instance the base produces. The frappe's single 250
            // ml ingredient goes through Item separately.
            frappe.mixerItem = frappeBase.mixerItem;
            // The wall menu walks this list in this order. The unlisted base is placed last, but
            // it is skipped there anyway.
            cafe.coffeeRecipeList = new List<CoffeeRecipe> { espresso, latte, filter, iced, frappe, frappeBase };

            // The popup, the tablet canvas controller and the canvas must exist before this call,
            // because BuildBook writes fields on all of them.
            BuildBook(cafe, Object.FindObjectOfType<PopupCanvasUIController>(), Object.FindObjectOfType<CafeCanvasController>(), canvas);
            BuildWallMenu(cafe.coffeeRecipeList);
        }

        // A recipe's item: the game's item of that identifier, made here when the item data holds none yet.
        public static InventoryItem Item(SaveSystem save, string idn)
        {
            // An existing item with this identifier wins. Nothing below runs in that case, so its
            // names and data stay untouched.
            InventoryItem item = save.GetInventoryItemByIdn(idn);
            if (item == null)
            {
                // A fresh item takes the identifier as its asset name, identifier and display name
                // alike.
                item = ScriptableObject.CreateInstance<InventoryItem>();
                item.name = idn;
                item.identifierName = idn;
                item.itemName = idn;
                // Adding it to the save's item list keeps the new item with the rest of the game's
                // item data.
                save.inventoryItems.Add(item);
            }
            return item;
        }

        static SizeDetail Size(CupSize cup, int price, params (SaveSystem save, string idn, float amount)[] items)
        {
            // There is one RecipeItemSet per tuple, in argument order. No tuples gives an empty
            // ingredient array.
            RecipeItemSet[] sets = new RecipeItemSet[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                sets[i] = new RecipeItemSet { item = Item(items[i].save, items[i].idn), amount = items[i].amount };
            }
            return new SizeDetail { cupSize = cup, price = price, recipeItems = sets };
        }

        static CoffeeRecipe Recipe(string name, string key, bool iced, AchievementSystem.Achievement unlock, params SizeDetail[] sizes)
        {
            CoffeeRecipe recipe = ScriptableObject.CreateInstance<CoffeeRecipe>();
            recipe.name = name;
            recipe.recipeTitle = name;
            recipe.recipeKey = key;
            // Every recipe built here shares these defaults: quality 50 and a 60-second craft
            // time.
            recipe.baseQuality = 50;
            // A guest waits the drinks' craft times for them.
            recipe.craftTime = 60f;
            recipe.isIcedCoffee = iced;
            recipe.sizeDetails = sizes;
            // A recipe with no unlock gets an empty array rather than null.
            recipe.achievementsToUnlock = unlock == null ? new AchievementSystem.Achievement[0] : new[] { unlock };
            return recipe;
        }

        // The book on the counter, its popup (list and details) and the sticky note beside it.
        static void BuildBook(CafeController cafe, PopupCanvasUIController popup, CafeCanvasController tablet, Transform canvas)
        {
            // The tag, layer 8, the box collider and the highlight together make the book
            // something the player can aim at and use.
            GameObject bookObject = SceneKit.New("RecipeBook");
            bookObject.tag = "Interactable";
            bookObject.layer = 8;
            bookObject.transform.position = new Vector3(1.2f, 0.95f, 2.5f);
            bookObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.3f);
            bookObject.AddComponent<HighlightEffect>();
            // Registering the book as a singleton means the later Wire calls fill any RecipeBook
            // reference field with this same object. For that reason, the registration has to come
            // before those calls.
            RecipeBook book = SceneKit.Singleton(bookObject.AddComponent<RecipeBook>());
            book._type = interactableType.RecipeBook;
            cafe._recipeBook = book;

            // The note hangs under the book, so it moves with it.
            StickyNotes note = SceneKit.Add<StickyNotes>("StickyNote", book.transform);
            note.noteLabel = SceneKit.Label("NoteLabel", note.transform);
            note.noteDesc = SceneKit.Label("NoteSize", note.transform);
            // The three arrays share this length, so note line i pairs notes[i] with its name
            // label and its amount label.
            const int lines = 4;
            note.notes = new GameObject[lines];
            note.noteLineName = new TMP_Text[lines];
            note.noteLineDesc = new TMP_Text[lines];
            for (int i = 0; i < lines; i++)
            {
                // The note lines start inactive.
                note.notes[i] = SceneKit.New("NoteLine" + i, note.transform, false);
                note.noteLineName[i] = SceneKit.Label("NoteItem" + i, note.notes[i].transform);
                note.noteLineDesc[i] = SceneKit.Label("NoteAmount" + i, note.notes[i].transform);
            }
            book.stickyNote = note;

            // The list: one row a recipe, made by the tab at its Start from the row prefab.
            popup.coffeeRecipesPanel = SceneKit.New("CoffeeRecipesPanel", canvas, false);
            // The scroll view sits on the panel itself, which is created inactive.
            popup.coffeeRecipesScroll = popup.coffeeRecipesPanel.AddComponent<ScrollRect>();
            RecipeTabController tab = SceneKit.Add<RecipeTabController>("RecipeTab", popup.coffeeRecipesPanel.transform);
            tab.contentBox = SceneKit.New("Content", tab.transform).transform;
            // The row prefab is filled in by RecipeRow.
            tab.UIItemPrefab = SceneKit.Prefab("RecipeUIItem", RecipeRow);
            tablet.recipeTabController = tab;

            popup.coffeeRecipesDetailPanel = SceneKit.New("CoffeeRecipesDetailPanel", canvas, false);
            // The details panel's component becomes the tab's details view. The panel stays
            // inactive until something shows it.
            tab.detailsTab = Details(popup.coffeeRecipesDetailPanel);
            // Wire only fills reference fields that are still empty, so it has to run after every
            // explicit assignment above. Otherwise it would create placeholder children in their
            // place.
            SceneKit.Wire(popup);
            SceneKit.Wire(book);
        }

        static void RecipeRow(GameObject go)
        {
            // The row needs a RectTransform so it lays out as a UI element inside the content box.
            go.AddComponent<RectTransform>();
            RecipeUIItem row = go.AddComponent<RecipeUIItem>();
            row.recipeTitle = SceneKit.Label("RecipeTitle", go.transform);
            row.lockedObj = SceneKit.Label("Locked", go.transform, "Locked").gameObject;
            row.saleToggle = SceneKit.Add<ToggleFunction>("SaleToggle", go.transform);
            row.saleToggle.onObject = SceneKit.Label("OnSale", row.saleToggle.transform, "On sale").gameObject;
            row.saleToggle.offObject = SceneKit.Label("OffSale", row.saleToggle.transform, "Off sale").gameObject;
            // A Button is added to the toggle's object, and its click is stored as a persistent
            // call to ToggleClicked. Copies of the row therefore keep it.
            UnityEventTools.AddPersistentListener(row.saleToggle.gameObject.AddComponent<Button>().onClick, row.saleToggle.ToggleClicked);
            SceneKit.Button("DetailsButton", go.transform, row.DetailsButton);
            row.achParent = SceneKit.New("Achievements", go.transform).transform;
            row.recipeAchObj = SceneKit.New("AchievementTooltip", go.transform);
            row.recipeAchTooltipDisc = SceneKit.Label("AchievementTooltipText", row.recipeAchObj.transform);
            // Each row carries its own nested prefab for the achievement badges.
            row.achUIItemPrefab = SceneKit.Prefab("RecipeTabAchiUIItem", ach =>
            {
                ach.AddComponent<RectTransform>();
                RecipeTabAchiUIItem item = ach.AddComponent<RecipeTabAchiUIItem>();
                item.achievementTitleText = SceneKit.Label("AchievementTitle", ach.transform);
                item.unlockedObj = SceneKit.New("Unlocked", ach.transform);
                SceneKit.Wire(item);
            });
            // This fills whatever the row's remaining reference fields are, after the explicit
            // ones are set.
            SceneKit.Wire(row);
        }

        // Title, description, one requirement row an ingredient, size buttons (short to venti), blend and shake marks.
        static RecipeDetails Details(GameObject panel)
        {
            RecipeDetails details = panel.AddComponent<RecipeDetails>();
            details.recipeTitle = SceneKit.Label("DetailTitle", panel.transform);
            details.recipeDescription = SceneKit.Label("DetailDescription", panel.transform);
            details.detailContentBox = SceneKit.New("DetailContent", panel.transform).transform;
            details.requirementsUIItems = new List<RecipeDetailsRequirements>();
            details.requirementUIPrefab = SceneKit.Prefab("RecipeDetailsRequirements", go =>
            {
                go.AddComponent<RectTransform>();
                RecipeDetailsRequirements row = go.AddComponent<RecipeDetailsRequirements>();
                row.title = SceneKit.Label("IngredientName", go.transform);
                row.amountText = SceneKit.Label("IngredientAmount", go.transform);
                SceneKit.Wire(row);
            });
            details.buttonGroup = panel.AddComponent<ButtonSelectionGroup>();
            // There are four slots, index 0 to 3, from the smallest cup to the largest. The
            // buttons, the cup icons and both sprite arrays are indexed the same way.
            details.sizeButtons = new SelectionButton[4];
            details.cupIcons = new Image[4];
            details.hotCupIcons = new Sprite[4];
            details.icedCupIcons = new Sprite[4];
            for (int i = 0; i < 4; i++)
            {
                SelectionButton size = SceneKit.Add<SelectionButton>("SizeButton" + i, panel.transform);
                // The button goes on the SelectionButton's own object. Its "Selected" indicator
                // child starts hidden.
                size._button = size.gameObject.AddComponent<CleanButton>();
                size.indicator = SceneKit.New("Selected", size.transform, false);
                details.sizeButtons[i] = size;
                details.cupIcons[i] = SceneKit.Add<Image>("CupIcon" + i, size.transform);
                // The hot and iced cup sprites are blank placeholders.
                details.hotCupIcons[i] = new Sprite();
                details.icedCupIcons[i] = new Sprite();
            }
            // The selection group and the details share one array, so selecting group entry i
            // means size i.
            details.buttonGroup.buttonGroup = details.sizeButtons;
            details.blendObject = SceneKit.Label("Blend", panel.transform, "Blend").gameObject;
            details.shakeObject = SceneKit.Label("Shake", panel.transform, "Shake").gameObject;
            // An empty array, not null.
            details.nonSelectableObj = new GameObject[0];
            SceneKit.Wire(details);
            return details;
        }

        // The menu on the wall: one entry a listed recipe, shown once the recipe is unlocked.
        static void BuildWallMenu(List<CoffeeRecipe> recipes)
        {
            // The menu is hung on the wall at 2 m high and 8 m along z.
            CafeWallMenuController menu = SceneKit.Add<CafeWallMenuController>("CafeWallMenu");
            menu.transform.position = new Vector3(0f, 2f, 8f);
            menu.NoCoffeeObj = SceneKit.Label("NoCoffee", menu.transform, "No coffee yet").gameObject;
            List<CafeWallMenuUIItem> items = new List<CafeWallMenuUIItem>();
            foreach (CoffeeRecipe recipe in recipes)
            {
                // Only recipes listed in the book get an entry. With the recipes from Build, that
                // is five entries, and the frappe base is left out.
                if (!recipe.listOnRecipeBook)
                {
                    continue;
                }
                // The recipe key makes each entry's child names unique, for example
                // WallName_coffee_latte.
                string n = recipe.recipeKey;
                CafeWallMenuUIItem item = SceneKit.Add<CafeWallMenuUIItem>("WallMenu_" + n, menu.transform, false);
                item._CoffeeRecipe = recipe;
                item.coffeeName = SceneKit.Label("WallName_" + n, item.transform);
                // There are four price labels per entry, one for each cup size, from short (mini)
                // to venti (large).
                item.miniPrice = SceneKit.Label("WallShort_" + n, item.transform);
                item.smallPrice = SceneKit.Label("WallTall_" + n, item.transform);
                item.mediumPrice = SceneKit.Label("WallGrande_" + n, item.transform);
                item.largePrice = SceneKit.Label("WallVenti_" + n, item.transform);
                items.Add(item);
            }
            // The array order follows the recipe list.
            menu._cafeWallMenuUIItems = items.ToArray();
        }
    }
}
