using System.IO;
using System.Linq;
using Play;
using TorviRa;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EconomyTests
    {
        static MainSystemController Main => MainSystemController.MainController;

        // Opens the tablet at the counter screen.
        static readonly string[] OpenTablet = { "look CafeScreen", "press e", "wait 0.5" };

        // The text of the label of that name on screen.
        static string Label(string name)
        {
            return GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;
        }

        // Runs lines and returns what the screen printed meanwhile.
        static string Screen(Session session, params string[] lines)
        {
            StringWriter output = new StringWriter();
            Host.Output = output;
            session.Run(lines);
            Host.Output = TextWriter.Null;
            return output.ToString();
        }

        [Fact]
        public void TheTabletBuysAMachineAndBeansTheTruckBringsThemTheMachineIsPlacedAndTheBeansShelved()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click ShopTabButton" }).ToArray());
                Assert.Equal("Espresso Machine", Label("ItemName"));
                Assert.Equal("150 $", Label("ItemPrice"));
                string screen = Screen(session, "click BuyButton", "click BasketButton", "click OrderButton",
                    "click SupplyTabButton", "click BuyButton", "click BasketButton", "click OrderButton", "click CloseTabletButton");
                Assert.Contains("[Info] Your order is on its way.", screen);
                Assert.Contains("[money] $ 80.0", screen);
                Assert.Equal(10f, Main.warehouseController.reservedCapacity * 2f);

                // Before the tutorial ends a delivery takes 20 s; the truck hoots and the box and the package are there.
                screen = Screen(session, "wait 21");
                Assert.Contains("[Info] Your cargo has arrived.", screen);
                Assert.Equal(0f, Main.warehouseController.reservedCapacity);

                // The box is picked up and its machine placed on the floor a step aside, then the package goes on a shelf.
                session.Run("look CargoBox(Clone)", "press e", "hold d 1", "press e", "wait 1", "hold a 1");
                Assert.NotNull(GameObject.Find("PlaceholderMachine(Clone)"));
                Assert.Null(GameObject.Find("CargoBox(Clone)"));

                screen = Screen(session, "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e", "wait 1");
                Assert.Contains("[Info] Stock updated.", screen);
                Assert.Equal(10, Main.warehouseController.GetItemCount(Main.warehouseController.itemList[0].item));
                session.Run(OpenTablet.Concat(new[] { "click StockTabButton" }).ToArray());
                Assert.Equal("5(0)/50", Label("StockVolume"));
                Assert.Equal("Coffee Beans", Label("StockItemName"));
            }
        }
    }
}
