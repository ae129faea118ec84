/*
 * Drives a live game session with scripted input lines (look, press, hold, click, wait) and checks
 * the cafe's economy: shop orders, deliveries, warehouse stock, bills, loans, inventory sales and
 * storage. Each test opens a Session and starts a new cafe, and most then play the tutorial,
 * because several actions are refused until it ends. Screen captures the game's printed notices by
 * pointing Host.Output at a StringWriter for the length of one Run. WaitFor and the notice
 * assertions build on that capture, while labels and controller fields are read straight from the
 * current scene.
 */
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
        /// <summary>
        /// A getter rather than a stored field, so it is read again on every use and, after Restart
        /// and a load, reaches the newly loaded controller.
        /// </summary>
        static MainSystemController Main => MainSystemController.MainController;

        // Opens the tablet at the counter screen.
        static readonly string[] OpenTablet = { "look CafeScreen", "press e", "wait 0.5" };

        /// <summary>
        /// The menu path from the title screen into the first save slot, used after Restart; the
        /// final 3 s wait runs before any assertion reads the loaded scene.
        /// </summary>
        static readonly string[] LoadSlot1 = { "wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3" };

        // The text of the label of that name on screen.
        static string Label(string name)
        {
            // GameObject.Find only sees active objects, so a hidden or missing label gives null
            // here and the GetComponent call throws instead of failing an assertion.
            return GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;
        }

        // Runs lines and returns what the screen printed meanwhile.
        static string Screen(Session session, params string[] lines)
        {
            StringWriter output = new StringWriter();
            // Everything printed outside a Screen call goes to the null writer and is lost, so a
            // notice can only be asserted if the lines that cause it run through here.
            Host.Output = output;
            session.Run(lines);
            // Output goes back to TextWriter.Null, not to whatever writer was set before, so
            // Screen calls cannot be nested.
            Host.Output = TextWriter.Null;
            return output.ToString();
        }

        // Lets the game run a second at a time until the screen prints the text (at most that many seconds); returns what it printed.
        static string WaitFor(Session session, string text, int seconds)
        {
            string screen = "";
            // The whole accumulated text is checked each round, so a message printed across two
            // waits still matches; with seconds at 0 the result is "". For example,
            // WaitFor(session, "new bill", 121) stops in the second the notice appears, or after
            // 121 waits.
            for (int i = 0; i < seconds && !screen.Contains(text); i++)
            {
                screen += Screen(session, "wait 1");
            }
            return screen;
        }

        static string[] Tablet(params string[] lines)
        {
            // The tablet is left open afterwards, so later Run calls keep clicking inside it until
            // CloseTabletButton.
            return OpenTablet.Concat(lines).ToArray();
        }

        static int Stock(string id)
        {
            // Resolves the item definition from its id through the save system, then asks the
            // warehouse how many of that definition are shelved.
            return Main.warehouseController.GetItemCount(Main.saveSystem.GetInventoryItemByIdn(id));
        }

        [Fact]
        public void TheTutorialsShopStagesBuyTheBeansAndTheMachineTheTruckBringsThemTheBoxIsStoredThenPlacedAndThePackageShelved()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // Stage one: the beans on the supply tab; the order ships nothing itself.
                session.Run(Tablet("click SupplyTabButton"));
                // Read before buying: the supply tab opens on the beans card.
                Assert.Equal("Coffee Beans Bag", Label("ItemName"));
                Assert.Equal("20 $", Label("ItemPrice"));
                string screen = Screen(session, "click BuyButton", "click BasketButton", "click OrderButton", "wait 0.5");
                // The beans cost 20, so the wallet started at 250 and reads 230 after the order.
                Assert.Contains("[money] $ 230.0", screen);
                // An empty queue shows the beans order created no delivery; the machine order
                // below carries them.
                Assert.Empty(Main.cargoManager.cargoQueue);

                // Stage two: the espresso machine; its end ships it with beans and short cups, reserved on the stock tab.
                session.Run("click ShopTabButton");
                Assert.Equal("Espresso Machine", Label("ItemName"));
                Assert.Equal("150 $", Label("ItemPrice"));
                // 230 - 150 leaves the 80 asserted two lines down.
                screen = Screen(session, "click BuyButton", "click BasketButton", "click OrderButton", "wait 0.5");
                Assert.Contains("[Info] Your order is on its way.", screen);
                Assert.Contains("[money] $ 80.0", screen);
                session.Run(Tablet("click StockTabButton"));
                // Read as stored(reserved)/capacity: nothing shelved yet, six units held for the
                // delivery, out of 75.
                Assert.Equal("0(6)/75", Label("StockVolume"));

                // Before the tutorial ends a delivery takes 20 s; the package, on the ground, no longer counts as reserved.
                screen = Screen(session, "click CloseTabletButton", "wait 21");
                Assert.Contains("[Info] Your cargo has arrived.", screen);
                Assert.Equal(0f, Main.warehouseController.reservedCapacity);

                // The box goes into the inventory (escape), listed on Tab; it sells only after the tutorial; used, it is
                // in hand again and its machine placed on a free spot of floor.
                screen = Screen(session, "look CargoBox(Clone)", "press e", "wait 0.5", "press escape", "wait 0.5", "press tab", "wait 0.5",
                    "click InventoryTabButton0", "click SellButton");
                Assert.Contains("[Info] Item added to the inventory.", screen);
                Assert.Equal("Espresso Machine", Label("itemTitle"));
                Assert.Equal("X1", Label("itemAmount"));
                Assert.Contains("[Info] Complete the tutorial first.", screen);
                // Clicking the inventory entry puts the box back in hand, and E at MachineSpot
                // places the machine.
                session.Run("click InventoryUIItem(Clone)", "wait 0.5", "look MachineSpot", "wait 0.1", "press e", "wait 1");
                Assert.NotNull(GameObject.Find("Espresso_Lvl1(Clone)"));
                Assert.Null(GameObject.Find("CargoBox(Clone)"));
                // Placing the machine uses up the box, so the inventory ends empty.
                Assert.Empty(Main._inventoryManager._inventoryList.GetInventoryData());

                // The package on a warehouse shelf.
                screen = Screen(session, "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e", "wait 1");
                Assert.Contains("[Info] Stock updated.", screen);
                // 10 beans and 50 short cups together make the six volume units that were reserved
                // before.
                Assert.Equal(10, Stock("coffee_beans_brasil_standard"));
                Assert.Equal(50, Stock("shortcup"));
                session.Run(Tablet("click StockTabButton"));
                // The six units have moved from reserved to stored.
                Assert.Equal("6(0)/75", Label("StockVolume"));
            }
        }

        [Fact]
        public void OrdersBeyondTheWalletOrTheWarehouseAreRefusedAndDiscountSkillsLowerThePrices()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                float money = Economy.GetCurrency();
                // Starting from one machine in the basket, three increases make four machines at
                // 150 each, 600 in total, which the wallet cannot cover.
                string screen = Screen(session, Tablet("click ShopTabButton", "click BuyButton", "click BasketButton", "click IncreaseButton",
                    "click IncreaseButton", "click IncreaseButton", "click OrderButton"));
                Assert.Contains("[BasketItemPrice] $ 600", screen);
                Assert.Contains("[Info] Not enough money.", screen);
                // A refused order takes no money, and the basket still holds its four machines.
                Assert.Equal(money, Economy.GetCurrency());
                Assert.Equal("4", Label("BasketCount"));

                // The tutorial's stock takes 6 of 75: 13 packs of beans (5 each) fit, the 14th not.
                session.Run(new[] { "click SupplyTabButton" }.Concat(Enumerable.Repeat("click BuyButton", 13)).ToArray());
                Assert.Equal("13", Label("BasketCount"));
                // 6 + 13 × 5 = 71 fits in 75; a fourteenth pack would make 76, so it is refused
                // and the count stays at 13.
                Assert.Contains("[Info] The stock is full.", Screen(session, "click BuyButton"));
                Assert.Equal("13", Label("BasketCount"));

                // Both discount skills, bought on the tablet, take 10 % each off the price shown and off the basket.
                session.Run("click CafeSkillsTabButton", "wait 2.5", "click BuySkill_Discount", "wait 0.5", "click BuySkill_Discount2", "wait 0.5",
                    "click ShopTabButton");
                // The discounts compound: 150 × 0.9 × 0.9 = 121.5. Adding them to 20 % off would
                // give 120.
                Assert.Equal("121.5 $", Label("ItemPrice"));
                money = Economy.GetCurrency();
                // Three decreases bring the machines from four down to one, so the charge is one
                // discounted machine.
                screen = Screen(session, "click BasketButton", "click DecreaseButton", "click DecreaseButton", "click DecreaseButton", "click OrderButton");
                Assert.Contains("[MoneyMinusNoticeText] $ 121.5", screen);
                // Float equality is exact here; it holds because 121.5 is exactly representable.
                Assert.Equal(money - 121.5f, Economy.GetCurrency());
            }
        }

        [Fact]
        public void ShopCardsShowTheAchievementsTheyStillNeedAndUnlockWhenTheyAreDone()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(Tablet("click SupplyTabButton", "click SauceButton"));
                // Before the tutorial the sauce card lists three unmet requirements and shows no
                // buy button.
                Assert.Equal(3, Object.FindObjectsOfType<ShopUIItemRequirements>().Length);
                Assert.Null(GameObject.Find("BuyButton"));
                session.Run("click CloseTabletButton");

                // The tutorial's delivery and its end leave the sauce one requirement; the grinder is on sale.
                session.PlayTheTutorial();
                session.Run(Tablet("click SupplyTabButton", "click SauceButton"));
                // Single also checks that exactly one requirement card is left.
                Assert.Equal("First Day", Object.FindObjectsOfType<ShopUIItemRequirements>().Single().title.text);
                session.Run("click ShopTabButton", "click GrindersButton");
                // The grinder has no requirements left, so its card can be bought.
                Assert.NotNull(GameObject.Find("BuyButton"));
                Assert.Equal("120 $", Label("ItemPrice"));
            }
        }

        [Fact]
        public void ANewDayBringsBillsTheBillTabPaysThemAndOverdueOnesCutThePowerOrBringThePolice()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                // 121 one-second waits cover one in-game day (120 s in these tests) plus a margin.
                Assert.Contains("[Info] You have a new bill.", WaitFor(session, "new bill", 121));
                // A sequence comparison, so rent must come before electricity.
                Assert.Equal(new[] { BillType.Rent, BillType.Electricity }, Main.billController.bills.Select(b => b.type));

                session.Run(Tablet("click BillTabButton"));
                Assert.Equal("Rent", Label("BillName"));
                // The label carries rich-text color tags: due in 3 days, cost 10.
                Assert.Equal("Due in 3<color=green> - $10</color>", Label("BillDue"));
                float money = Economy.GetCurrency();
                string screen = Screen(session, "click PayBillButton", "wait 0.5", "click CloseTabletButton");
                Assert.Contains("[Info] Bill paid.", screen);
                Assert.Equal(money - 10f, Economy.GetCurrency());
                // Paying removes that bill from the list and leaves only electricity.
                Assert.Equal(BillType.Electricity, Main.billController.bills.Single().type);

                // Unpaid, the light bill cuts the power when it falls due, three days on; paying it brings the power back.
                Assert.Contains("The electricity is gone!", WaitFor(session, "electricity is gone", 361));
                // GetElectricityCutStatus returns false while the power is cut and true once it is
                // back.
                Assert.False(Main.FuseBox.GetElectricityCutStatus());
                session.Run(Tablet("click BillTabButton", "click PayBillButton", "wait 0.5", "click CloseTabletButton"));
                Assert.True(Main.FuseBox.GetElectricityCutStatus());

                // The next day's rent, unpaid, brings the police: the officer leaves within 30 s, and guests may come
                // again within a minute.
                Assert.Contains("[Info] Police raid!", WaitFor(session, "Police raid!", 121));
                Assert.True(Main.customerManager.policeAmbushed);
                Assert.NotNull(GameObject.Find("Police(Clone)"));
                // The two 30 s waits check the officer leaving and the ambush ending separately.
                session.Run("wait 30");
                Assert.Null(GameObject.Find("Police(Clone)"));
                session.Run("wait 30");
                Assert.False(Main.customerManager.policeAmbushed);
            }
        }

        [Fact]
        public void ALoanIsRefusedInTheTutorialPaysAtOnceAfterThenBillsDailyOnceAndItsDebtLoadsBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // The loan tab refuses a loan while the tutorial runs.
                string screen = Screen(session, Tablet("click LoanTabButton", "click GetLoanButton0", "click CloseTabletButton"));
                Assert.Contains("[Info] Complete the tutorial first.", screen);
                session.PlayTheTutorial();

                float money = Economy.GetCurrency();
                // Only one loan is granted: the money rises by 1000 once, and the second button
                // gives the "not available" notice.
                screen = Screen(session, Tablet("click LoanTabButton", "click GetLoanButton1", "click GetLoanButton0", "click CloseTabletButton"));
                Assert.Contains("[Info] This action is not available right now.", screen);
                Assert.Equal(money + 1000f, Economy.GetCurrency());
                Assert.Contains("[TotalDebt] 1000 $", screen);
                // Five days to repay 1000.
                Assert.Contains("[LoanDays0] 5 days left", screen);

                // A day later: one bill of 1000 / 5, and 800 still owed.
                session.Run("wait 121");
                // One day later: 1000 / 5 = 200 billed, leaving 1000 - 200 = 800 owed.
                Assert.Single(Main.billController.bills, b => b.type == BillType.Loan && b.cost == 200f);
                Assert.Equal("800 $", Main.loanManager.uiController.totalDept.text);

                // The save keeps the debt, and the tutorial's delivery: its stock and the placed machine.
                session.SaveAtTheBed();
                session.Restart();
                session.Run(LoadSlot1);
                Assert.Equal("800 $", Main.loanManager.uiController.totalDept.text);
                // The five-day countdown has dropped to 4 and is restored by the load.
                Assert.Equal(4, Main.loanManager.loans[0].loanCooldown);
                // The unpaid loan bill is restored with the save, and is not duplicated.
                Assert.Single(Main.billController.bills, b => b.type == BillType.Loan);
                Assert.Equal(10, Stock("coffee_beans_brasil_standard"));
                Assert.NotNull(GameObject.Find("Espresso_Lvl1(Clone)"));
            }
        }

        [Fact]
        public void AfterTheTutorialChairsComeInTwoMinutesLessTheDeliverySkillAndAreStoredSoldAtHalfPriceAndLoadBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                // Waiting 1.1 s makes the 120 s timer read 01:59.
                session.Run(Tablet("click DecorationTabButton", "click BuyButton", "click BasketButton", "click OrderButton", "wait 1.1"));
                // 120 s, a second of which has gone.
                Assert.Equal("Cargo arrives in : 01:59", Label("CargoQueue0"));
                // The first delivery skill, bought on the tablet, takes 10 % off: 108 s.
                session.Run("click CafeSkillsTabButton", "wait 2.5", "click BuySkill_Cargo", "wait 0.5", "click DecorationTabButton", "click BuyButton",
                    "click BasketButton", "click OrderButton", "wait 1", "click CloseTabletButton");
                // The delivery skill cuts the time to 120 × 0.9 = 108 s, which is 01:48; after one
                // second has passed it reads 01:47.
                Assert.Equal("Cargo arrives in : 01:47", Label("CargoQueue1"));

                // 120 s covers both deliveries, since the second one is due sooner.
                session.Run("wait 120");
                // Each box is picked up and then stored with escape, so both chairs end up in one
                // inventory entry.
                session.Run("look CargoBox(Clone)", "press e", "wait 0.5", "press escape", "wait 0.5",
                    "look CargoBox(Clone)", "press e", "wait 0.5", "press escape", "wait 0.5", "press tab", "wait 0.5");
                Assert.Equal("Chair", Label("itemTitle"));
                Assert.Equal(" x 2", Label("itemAmount"));
                // Half of the chair's 40 price.
                Assert.Equal("($20)", Label("itemResalePrice"));
                string screen = Screen(session, "click SellButton");
                Assert.Contains("[MoneyAddNoticeText] $ 20", screen);
                // Selling removes one chair from the entry and leaves the other.
                Assert.Equal(1, Main._inventoryManager._inventoryList.GetInventoryData().Single().amount);

                // Loading the save brings the chair back, with no "added" notice.
                session.Run("press tab", "wait 0.5");
                session.SaveAtTheBed();
                session.Restart();
                screen = Screen(session, LoadSlot1);
                // Restoring the inventory from a save prints no "added" notice.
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
                session.PlayTheTutorial();
                // 121 s waits out the 120 s delivery that applies after the tutorial.
                session.Run(Tablet("click SupplyTabButton", "click FoodButton", "click BuyButton", "click BasketButton", "click OrderButton",
                    "click CloseTabletButton", "wait 121", "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e"));
                string screen = Screen(session, "look SaleFridge", "press e", "wait 0.5", "click TakeOneButton", "wait 0.5", "press escape",
                    "look StorageShelf", "press e", "wait 0.5", "click TakeOneButton", "wait 0.5", "press escape");
                Assert.Contains("[StorageItemName] Cookie", screen);
                // The amounts shown are what stays in the warehouse after taking one: 5 cookies
                // minus 1 is 4, and the tutorial's 10 beans minus 1 is 9.
                Assert.Contains("[StorageItemAmount] :4X", screen);
                Assert.Contains("[StorageItemName] Coffee Beans Bag", screen);
                Assert.Contains("[StorageItemAmount] :9X", screen);
                Refrigerator fridge = GameObject.Find("SaleFridge").GetComponent<Refrigerator>();
                Assert.Equal("cookie", fridge.GetFridgeContent().Single().correspodingItem.identifierName);
                // The cookie is the only snack in the fridge, so the random pick must return it.
                Assert.Equal("cookie", Main.cafeController.GetRandomSnack().identifierName);
                Assert.Equal("coffee_beans_brasil_standard", GameObject.Find("StorageShelf").GetComponent<ItemStorage>().GetStoredItems().Single().correspodingItem.identifierName);

                // A cup of tap water (20 °C) put in the powered fridge cools by a quarter degree a second.
                session.Run("look Cup", "hold r 0.5", "look Faucet", "hold r 1", "look SaleFridge", "press e", "wait 10");
                // Of the fridge's items only the cup has a Container, so Single picks it out, and
                // its first fill is the water.
                CupFill water = fridge.GetFridgeContent().Select(i => i.GetComponent<Container>()).Single(c => c != null).fillList[0];
                // 20 - 0.25 × 10 = 17.5; the range leaves room for the frames around the waits.
                Assert.InRange(water.GetFillTemperature(), 17f, 18f);
            }
        }
    }
}
