// The coffee items as the game's InventoryItem assets hold them: what machines and cups fill with, under the
// identifier names the code compares (the cups are the props', play/Props.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    public static class Items
    {
        // Identifiers: the grinder's grindCoffees list (by grind size 0-2) and the other fills and cups.
        public static readonly string[] Grounds = { "groundcoffee_fine", "groundcoffee_medium", "groundcoffee_coarse" };
        public const string Beans = "coffeebean", Depleted = "depleted_coffee", Espresso = "espresso", BadEspresso = "bad_quality_espresso",
            Water = "water", Milk = "milk", SteamedMilk = "steamedmilk", Froth = "milkfoam", Cream = "cream", WhippedCream = "whippedcream",
            Ice = "ice", Shakerato = "shakerato";

        // identifier, colour (r, g, b), price
        static readonly object[][] Fills =
        {
            new object[] { Beans, 60, 35, 20, 8f }, new object[] { Grounds[0], 70, 45, 30, 0f }, new object[] { Grounds[1], 80, 50, 35, 0f },
            new object[] { Grounds[2], 90, 60, 40, 0f }, new object[] { Depleted, 40, 30, 25, 0f }, new object[] { Espresso, 50, 25, 10, 0f },
            new object[] { BadEspresso, 70, 50, 40, 0f }, new object[] { Water, 200, 220, 255, 0f }, new object[] { Milk, 250, 250, 245, 2f },
            new object[] { SteamedMilk, 250, 245, 235, 0f }, new object[] { Froth, 255, 255, 250, 0f }, new object[] { Cream, 255, 250, 230, 3f },
            new object[] { WhippedCream, 255, 255, 240, 0f }, new object[] { Ice, 220, 240, 255, 1f }, new object[] { Shakerato, 120, 80, 50, 0f }
        };

        static readonly Dictionary<string, InventoryItem> s_items = new Dictionary<string, InventoryItem>();

        // Makes the items afresh for a scene and lists them in the save system, which finds saved fills by identifier.
        public static void Build(SaveSystem save)
        {
            s_items.Clear();
            foreach (object[] f in Fills)
            {
                InventoryItem item = New((string)f[0], (float)f[4]);
                item.fillColor = new Color32((byte)(int)f[1], (byte)(int)f[2], (byte)(int)f[3], 255);
            }
            save.inventoryItems.AddRange(s_items.Values);
        }

        // The item with that identifier (made with the scene; other parts look theirs up here).
        public static InventoryItem Get(string identifier)
        {
            return s_items[identifier];
        }

        // Every item, for a container that accepts anything drinkable.
        public static InventoryItem[] All()
        {
            return new List<InventoryItem>(s_items.Values).ToArray();
        }

        static InventoryItem New(string identifier, float price)
        {
            InventoryItem item = ScriptableObject.CreateInstance<InventoryItem>();
            item.name = identifier;
            item.identifierName = identifier;
            item.itemName = identifier;
            item.itemDisc = "";
            item.itemPrice = price;
            item.itemImage = new Sprite();
            s_items[identifier] = item;
            return item;
        }
    }
}
