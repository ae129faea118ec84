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
                // The stock tab shows the volume the beans will take (10 × 0.5) as reserved.
                session.Run(OpenTablet.Concat(new[] { "click StockTabButton" }).ToArray());
                Assert.Equal("0(5)/75", Label("StockVolume"));
                session.Run("click CloseTabletButton");

                // Before the tutorial ends a delivery takes 20 s; the truck hoots and the box and the package are there.
                screen = Screen(session, "wait 21");
                Assert.Contains("[Info] Your cargo has arrived.", screen);
                Assert.Equal(0f, Main.warehouseController.reservedCapacity);

                // The box is picked up and its machine placed on a free spot of floor, then the package goes on a shelf.
                session.Run("look CargoBox(Clone)", "press e", "look MachineSpot", "wait 0.1", "press e", "wait 1");
                Assert.NotNull(GameObject.Find("Espresso_Lvl1(Clone)"));
                Assert.Null(GameObject.Find("CargoBox(Clone)"));

                screen = Screen(session, "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e", "wait 1");
                Assert.Contains("[Info] Stock updated.", screen);
                Assert.Equal(10, Main.warehouseController.GetItemCount(Main.warehouseController.itemList[0].item));
                session.Run(OpenTablet.Concat(new[] { "click StockTabButton" }).ToArray());
                Assert.Equal("5(0)/75", Label("StockVolume"));
                Assert.Equal("Coffee Beans Bag", Label("nameText"));

                // The save keeps the stock and the placed machine.
                session.Run("click CloseTabletButton");
                session.SaveAtTheBed();
                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.Equal(10, Main.warehouseController.GetItemCount(Main.warehouseController.itemList[0].item));
                Assert.NotNull(GameObject.Find("Espresso_Lvl1(Clone)"));
            }
        }

        [Fact]
        public void AnOrderBeyondTheWalletIsRefusedAndDiscountSkillsLowerThePrices()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                string screen = Screen(session, OpenTablet.Concat(new[] { "click ShopTabButton", "click BuyButton", "click BasketButton", "click IncreaseButton", "click OrderButton" }).ToArray());
                Assert.Contains("[BasketItemPrice] $ 300", screen);
                Assert.Contains("[Info] Not enough money.", screen);
                Assert.Equal(250f, Economy.GetCurrency());
                Assert.Equal("2", Label("BasketCount"));

                // Both discount skills take 10 % each off the price shown on reopening the tab, and off the basket.
                Main.cafeSkillsController.cafeSkills[20].Unlock();
                Main.cafeSkillsController.cafeSkills[21].Unlock();
                session.Run("click SupplyTabButton", "click ShopTabButton");
                Assert.Equal("121.5 $", Label("ItemPrice"));
                screen = Screen(session, "click BasketButton", "click DecreaseButton", "click OrderButton");
                Assert.Contains("[money] $ 128.5", screen);
                Assert.Contains("[MoneyMinusNoticeText] $ 121.5", screen);
            }
        }

        [Fact]
        public void SuppliesBeyondTheWarehouseSpaceAreRefused()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click SupplyTabButton" }).Concat(Enumerable.Repeat("click BuyButton", 15)).ToArray());
                Assert.Equal("15", Label("BasketCount"));
                string screen = Screen(session, "click BuyButton");
                Assert.Contains("[Info] The stock is full.", screen);
                Assert.Equal("15", Label("BasketCount"));
            }
        }

        [Fact]
        public void ANewDayBringsRentAndElectricityBillsAndTheBillTabPaysThem()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.SaveAtTheBed();
                string screen = Screen(session, "wait 121");
                Assert.Contains("[Info] You have a new bill.", screen);
                Assert.Equal(new[] { BillType.Rent, BillType.Electricity }, Main.billController.bills.Select(b => b.type));

                session.Run(OpenTablet.Concat(new[] { "click BillTabButton" }).ToArray());
                Assert.Equal("Rent", Label("BillName"));
                Assert.Equal("Due in 3<color=green> - $10</color>", Label("BillDue"));
                screen = Screen(session, "click PayBillButton", "wait 0.5");
                Assert.Contains("[Info] Bill paid.", screen);
                Assert.Contains("[money] $ 740.0", screen);
                Assert.Equal(BillType.Electricity, Main.billController.bills.Single().type);
            }
        }

        [Fact]
        public void OverdueBillsCutThePowerOrBringThePoliceAndPayingTheLightBillBringsThePowerBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.SaveAtTheBed();
                // Bills due tomorrow, as the staff wages come: electricity, rent, wages (no staff to dismiss).
                Main.billController.AddBill(new Bill(BillType.Electricity, 12f, 1));
                Main.billController.AddBill(new Bill(BillType.Rent, 10f, 1));
                Main.billController.AddBill(new Bill(BillType.StaffWage, 50f, 1));
                string screen = Screen(session, "wait 121");
                Assert.False(Main.FuseBox.GetElectricityCutStatus());
                Assert.Contains("[Info] Police raid!", screen);
                Assert.True(Main.customerManager.policeAmbushed);
                Assert.NotNull(GameObject.Find("Police(Clone)"));
                // The rent is dropped for the raid; the others stay until paid.
                Assert.Equal(new[] { BillType.Electricity, BillType.StaffWage, BillType.Rent, BillType.Electricity },
                    Main.billController.bills.Select(b => b.type));

                // The officer leaves within 30 s, and guests may come again within a minute.
                session.Run("wait 30");
                Assert.Null(GameObject.Find("Police(Clone)"));
                session.Run("wait 30");
                Assert.False(Main.customerManager.policeAmbushed);

                session.Run(OpenTablet.Concat(new[] { "click BillTabButton", "click PayBillButton", "wait 0.5" }).ToArray());
                Assert.True(Main.FuseBox.GetElectricityCutStatus());
            }
        }

        [Fact]
        public void ALoanPaysAtOnceThenBillsDailyOnceAndItsDebtLoadsBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                string screen = Screen(session, OpenTablet.Concat(new[] { "click LoanTabButton", "click GetLoanButton0" }).ToArray());
                Assert.Contains("[Info] Complete the tutorial first.", screen);
                session.Run("click CloseTabletButton");
                session.SaveAtTheBed();

                screen = Screen(session, OpenTablet.Concat(new[] { "click LoanTabButton", "click GetLoanButton1", "click GetLoanButton0", "click CloseTabletButton" }).ToArray());
                Assert.Contains("[Info] This action is not available right now.", screen);
                Assert.Contains("[money] $ 1750.0", screen);
                Assert.Contains("[TotalDebt] 1000 $", screen);
                Assert.Contains("[LoanDays0] 5 days left", screen);

                // A day later: one bill of 1000 / 5, and 800 still owed.
                session.Run("wait 121");
                Assert.Single(Main.billController.bills, b => b.type == BillType.Loan && b.cost == 200f);
                Assert.Equal("800 $", Main.loanManager.uiController.totalDept.text);

                session.SaveAtTheBed();
                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.Equal("800 $", Main.loanManager.uiController.totalDept.text);
                Assert.Equal(4, Main.loanManager.loans[0].loanCooldown);
                Assert.Single(Main.billController.bills, b => b.type == BillType.Loan);
            }
        }

        [Fact]
        public void ADeliveredChairIsStoredListedSoldOnlyAfterTheTutorialAndUsedToPlaceIt()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click DecorationTabButton", "click BuyButton", "click BasketButton", "click BuyButton",
                    "click OrderButton", "click CloseTabletButton", "wait 21" }).ToArray());
                string screen = Screen(session, "look CargoBox(Clone)", "press e", "wait 0.5", "press escape", "wait 0.5",
                    "look CargoBox(Clone)", "press e", "wait 0.5", "press escape", "wait 0.5", "press tab", "wait 0.5");
                Assert.Contains("[Info] Item added to the inventory.", screen);
                Assert.Equal("Chair", Label("itemTitle"));
                Assert.Equal(" x 2", Label("itemAmount"));
                Assert.Equal("($20)", Label("itemResalePrice"));
                screen = Screen(session, "click SellButton");
                Assert.Contains("[Info] Complete the tutorial first.", screen);

                // Using one closes the inventory with the chair's box in hand; it is placed on a free spot.
                session.Run("click InventoryUIItem(Clone)", "wait 0.5", "look MachineSpot", "wait 0.1", "press e", "wait 1");
                Assert.NotNull(GameObject.Find("Chair(Clone)"));
                Assert.Equal(1, Main._inventoryManager.getItemCount(Main._inventoryManager._inventoryList.GetCategoryList(itemCategory.Decoration)[0].Item));

                // Once the tutorial ends (by saving, with one chair left) the chair sells for half its price (40).
                session.SaveAtTheBed();
                screen = Screen(session, "press tab", "wait 0.5", "click SellButton");
                Assert.Contains("[MoneyAddNoticeText] $ 20", screen);
                Assert.Empty(Main._inventoryManager._inventoryList.GetInventoryData());

                // Loading the save brings the chair back, with no "added" notice.
                session.Restart();
                screen = Screen(session, "wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.DoesNotContain("Item added to the inventory.", screen);
                Assert.Equal(1, Main._inventoryManager._inventoryList.GetInventoryData().Single().amount);
            }
        }

        [Fact]
        public void StorageMenusTakeStockIntoTheirSlotsAndTheFridgeCoolsWhatItHoldsAndOffersItsSnacks()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click SupplyTabButton", "click BuyButton", "click FoodButton", "click BuyButton", "click BasketButton",
                    "click OrderButton", "click CloseTabletButton", "wait 21", "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e" }).ToArray());
                string screen = Screen(session, "look SaleFridge", "press e", "wait 0.5", "click TakeOneButton", "wait 0.5", "press escape",
                    "look StorageShelf", "press e", "wait 0.5", "click TakeOneButton", "wait 0.5", "press escape");
                Assert.Contains("[StorageItemName] Cookie", screen);
                Assert.Contains("[StorageItemAmount] :4X", screen);
                Assert.Contains("[StorageItemName] Coffee Beans Bag", screen);
                Assert.Contains("[StorageItemAmount] :9X", screen);
                Refrigerator fridge = GameObject.Find("SaleFridge").GetComponent<Refrigerator>();
                Assert.Equal("cookie", fridge.GetFridgeContent().Single().correspodingItem.identifierName);
                Assert.Equal("cookie", Main.cafeController.GetRandomSnack().identifierName);
                Assert.Equal("coffee_beans_brasil_standard", GameObject.Find("StorageShelf").GetComponent<ItemStorage>().GetStoredItems().Single().correspodingItem.identifierName);

                // A cup of tap water (20 °C) put in the fridge cools by a quarter degree a second once the fuse is on.
                session.Run("look FuseBox", "press e", "look Cup", "hold r 0.5", "look Faucet", "hold r 1", "look SaleFridge", "press e", "wait 10");
                CupFill water = fridge.GetFridgeContent().Select(i => i.GetComponent<Container>()).Single(c => c != null).fillList[0];
                Assert.InRange(water.GetFillTemperature(), 17f, 18f);
            }
        }

        [Fact]
        public void ShopCardsShowTheAchievementsTheyStillNeedAndUnlockWhenTheyAreDone()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click SupplyTabButton", "click SauceButton" }).ToArray());
                Assert.Equal(3, Object.FindObjectsOfType<ShopUIItemRequirements>().Length);
                Assert.Null(GameObject.Find("BuyButton"));
                session.Run("click ShopTabButton", "click GrindersButton");
                Assert.Equal("Open for Business", Label("RequirementName"));
                Assert.Null(GameObject.Find("BuyButton"));

                // A delivery and the end of the tutorial leave the sauce one requirement; the grinder is on sale.
                session.Run("click SupplyTabButton", "click BuyButton", "click BasketButton", "click OrderButton", "click CloseTabletButton", "wait 21");
                session.SaveAtTheBed();
                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                session.Run(OpenTablet.Concat(new[] { "click SupplyTabButton", "click SauceButton" }).ToArray());
                Assert.Equal("First Day", Object.FindObjectsOfType<ShopUIItemRequirements>().Single().title.text);
                session.Run("click ShopTabButton", "click GrindersButton");
                Assert.NotNull(GameObject.Find("BuyButton"));
                Assert.Equal("120 $", Label("ItemPrice"));
            }
        }

        [Fact]
        public void AfterTheTutorialADeliveryTakesTwoMinutesLessTheDeliverySkill()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.SaveAtTheBed();
                session.Run(OpenTablet.Concat(new[] { "click SupplyTabButton", "click BuyButton", "click BasketButton", "click OrderButton", "wait 1.1" }).ToArray());
                // 120 s, a second of which has gone.
                Assert.Equal("Cargo arrives in : 01:59", Label("CargoQueue0"));
                // The first delivery skill takes 10 % off: 108 s.
                Main.cafeSkillsController.cafeSkills[2].Unlock();
                session.Run("click BuyButton", "click BasketButton", "click OrderButton", "wait 1");
                Assert.Equal("Cargo arrives in : 01:47", Label("CargoQueue1"));
            }
        }
    }
}
