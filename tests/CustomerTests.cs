using System.IO;
using Play;
using TorviRa;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CustomerTests
    {
        static MainSystemController Main => MainSystemController.MainController;

        // A cafe past its tutorial (saved once, loaded back) with its clock at the scene's pace.
        static StringWriter LoadedCafe(Session session)
        {
            session.Run(Session.NewCafe);
            session.SaveAtTheBed();
            session.Restart();
            session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
            Main.cafeController.TimeSystem.dayLenght = 30f;
            StringWriter screen = new StringWriter();
            Host.Output = screen;
            return screen;
        }

        // The cafe open, its first guest waiting at the front. The sign is opened through its
        // load-time call until the sign's job lands.
        static StringWriter OpenCafeWithAGuest(Session session)
        {
            StringWriter screen = LoadedCafe(session);
            OpenCafe(session);
            return screen;
        }

        static void OpenCafe(Session session)
        {
            Main.cafeController.openCloseSign.Init(true);
            Until(session, () => Main.customerManager.GetActiveOrder() != null);
        }

        // Lets the game run a second at a time until the condition holds (at most four minutes).
        static void Until(Session session, System.Func<bool> done, int seconds = 240)
        {
            for (int i = 0; i < seconds && !done(); i++)
            {
                session.Run("wait 1");
            }
        }

        // The cups' prefabs are named after their size: ShortCup, TallCup...
        static string CupPrefab(CupSize size) => char.ToUpper(size.ToString()[0]) + size.ToString().Substring(1);

        // The guest's drinks as the machines would pour them, brought in through SpawnManager in front
        // of the player, who picks each up (R) and puts it on the tray (E).
        static void PutOrderOnTray(Session session, CustomerOrder order)
        {
            foreach (CoffeeOrder drink in order.recipeOrders)
            {
                Container cup = Main.spawnManager.spawnObject(CupPrefab(drink.cupSize), "", new Vector3(0f, 1f, 1.5f), Quaternion.identity).GetComponent<Container>();
                foreach (RecipeItemSet set in drink.coffeeRecipe.GetSizeDetails(drink.cupSize).recipeItems)
                {
                    cup.AddFill(new CupFill(set.item, set.amount, 60f));
                }
                // Named apart from the coffee bar's own cup, which shares its prefab's name.
                cup.name = "OrderedDrink" + order.recipeOrders.IndexOf(drink);
                session.Run("look " + cup.name, "wait 0.1", "hold r 0.5", "look OrderTray", "wait 0.1", "press e", "wait 0.5");
            }
        }

        [Fact]
        public void AGuestOrdersAndTheBellServesTheTrayForPayPopularityAReviewAndASeat()
        {
            using (Session session = new Session())
            {
                // With no guest the bell has no order to serve.
                StringWriter screen = LoadedCafe(session);
                session.Run("look TriggerButton", "press e", "wait 1");
                Assert.Contains("There is no order.", screen.ToString());

                OpenCafe(session);
                CustomerManager customers = Main.customerManager;
                Customer guest = customers.GetQueue(0).GetCustomerByQueueIndex(0);
                Assert.NotNull(guest);
                Assert.Contains("[ordererName] " + guest.customerName, screen.ToString());
                Assert.Contains("[orderName] ", screen.ToString());
                Assert.Contains("[orderTimeExpire] 00:5", screen.ToString());

                // The bell refuses an empty tray.
                session.Run("look TriggerButton", "press e", "wait 1");
                Assert.Contains("The order tray is empty.", screen.ToString());

                // The drinks on the tray tick their rows; the bell serves them.
                PutOrderOnTray(session, guest.CustomerOrder);
                Assert.All(Object.FindObjectsOfType<OrderUIItem>(), row => Assert.True(row.GetCompletionStatus()));
                float price = guest.GetOrderPrice(guest.CustomerOrder);
                float money = Economy.GetCurrency();
                session.Run("look TriggerButton", "press e", "wait 1");

                // Excellent: the full price, 20-24 popularity, a review of 4 or 5 stars.
                Assert.Equal(money + price, Economy.GetCurrency());
                Assert.InRange(Main.cafeController.popularityController.GetRawPopularityExperience(), 20, 24);
                Assert.InRange(Main.reviewSystem.GetReviewList()[0], 4, 5);
                Assert.Contains("A new review was added.", screen.ToString());
                Assert.DoesNotContain(guest, customers.GetQueue(0).baristaQueue);
                Assert.True(customers.orderTray.IsTrayEmpty());

                // The guest takes the free chair.
                Until(session, () => guest.isCustomerSitting);
                Assert.True(guest.isCustomerSitting);

                // After 45-120 seconds at the table the guest leaves by the exit and is gone.
                session.Run("wait 45");
                Until(session, () => guest == null);
                Assert.True(guest == null);
                Assert.All(customers.chairs, chair => Assert.False(chair.isFull));
            }
        }
    
        [Fact]
        public void AGuestWaitsWithinCapacityThenTimesOutLittersAndLeavesByTheExit()
        {
            using (Session session = new Session())
            {
                StringWriter screen = OpenCafeWithAGuest(session);
                CustomerManager customers = Main.customerManager;
                Customer guest = customers.GetQueue(0).GetCustomerByQueueIndex(0);
                // Level 1 holds floor(1 * 1.3) = 1 guest, however long the spawn wait (drivers of parked
                // cars come on their own).
                session.Run("wait 48");
                Assert.Single(Object.FindObjectsOfType<Customer>(), c => c.damageHandler._charType == CharType.customer && c.parkedCar == null);
                Assert.False(guest.isOrderTimeExpired);

                session.Run("wait " + (guest.currentOrderExpireTime + 1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
                Assert.Contains("A customer got tired of waiting and left.", screen.ToString());
                Assert.True(guest.isCustomerLeaving);
                Assert.Contains(Main.cleaningController.GetDirtItems(), d => d.dirtType != DirtType.broom);
                Assert.Empty(Main.reviewSystem.GetReviewList());

                Until(session, () => guest == null);
                Assert.True(guest == null);
                // The next guest comes once the last is gone.
                Until(session, () => customers.GetActiveOrder() != null);
                Assert.NotNull(customers.GetActiveOrder());
            }
        }

        [Fact]
        public void PopularityCountsRawExperienceLevelsUpOnTheHudAndStopsAtZero()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                StringWriter screen = new StringWriter();
                Host.Output = screen;
                PopularityController popularity = Main.cafeController.popularityController;
                // A level-increase skill shows 10 more, but the bonus must not add up in the raw value.
                Main.cafeSkillsController.GetCafeSkill("Popularity").Unlock();
                popularity.AddPopularity(45);
                popularity.AddPopularity(45);
                Assert.Equal(90, popularity.GetRawPopularityExperience());
                Assert.Equal(100, popularity.PopularityExperience);
                Assert.Equal(1, popularity.PopularityLevel);

                popularity.AddPopularity(10);
                Assert.Equal(2, popularity.PopularityLevel);
                Assert.Equal("2", Main._gameUIController.popularityLevelText.text);
                session.Run("wait 1");
                Assert.Contains("Popularity increased!", screen.ToString());

                popularity.DecreasePopularity(150);
                Assert.Equal(0, popularity.GetRawPopularityExperience());
                Assert.Equal(1, popularity.PopularityLevel);
            }
        }

        [Fact]
        public void AnOrderWithSomeDrinksRightGetsAPartialScoreAndOneWithNoneFails()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                CoffeeRecipe espresso = Main.cafeController.GetRecipeByKey("coffee_espresso");
                CoffeeRecipe filter = Main.cafeController.GetRecipeByKey("coffee_filtercoffee");
                CustomerOrder order = new CustomerOrder();
                order.AddToCoffeeList(new CoffeeOrder(espresso, CupSize.shortCup));
                order.AddToCoffeeList(new CoffeeOrder(filter, CupSize.shortCup));
                DeliveredOrder delivered = new DeliveredOrder();
                Container cup = Main.spawnManager.spawnObject(CupPrefab(CupSize.shortCup), "", Vector3.one, Quaternion.identity).GetComponent<Container>();
                cup.AddFill(new CupFill(espresso.sizeDetails[0].recipeItems[0].item, 30f, 60f));
                delivered.AddToCoffeeList(cup);

                // One of two right: 100 less a penalty of 100 / 2 * 1.
                (bool okay, float score, _) = order.CompareOrders(delivered);
                Assert.True(okay);
                Assert.Equal(50f, score);

                CustomerOrder other = new CustomerOrder();
                other.AddToCoffeeList(new CoffeeOrder(filter, CupSize.shortCup));
                Assert.False(other.CompareOrders(delivered).orderOkay);
            }
        }

        [Fact]
        public void AFakeReviewCosts50AndIsLockedForAMinute()
        {
            using (Session session = new Session())
            {
                StringWriter screen = LoadedCafe(session);
                float money = Economy.GetCurrency();
                session.Run("click BuyFakeReviewButton");
                Assert.Equal(money - 50f, Economy.GetCurrency());
                int score = Main.reviewSystem.GetReviewList()[0];
                Assert.InRange(score, 3, 5);
                Assert.Equal(score.ToString("0.0"), Main.reviewSystem.overallReviewScoreTopText.text);

                session.Run("wait 30", "click BuyFakeReviewButton", "wait 1");
                Assert.Equal(money - 50f, Economy.GetCurrency());
                Assert.Contains("until new reviews can be bought.", screen.ToString());

                session.Run("wait 33", "click BuyFakeReviewButton");
                Assert.Equal(money - 100f, Economy.GetCurrency());
                Assert.Equal(2, Main.reviewSystem.GetReviewList().Length);
            }
        }

        [Fact]
        public void ETheTipBoxToTakeItsTipsIntoTheWallet()
        {
            using (Session session = new Session())
            {
                StringWriter screen = LoadedCafe(session);
                session.Run("look TipBox", "press e", "wait 1");
                Assert.Contains("Not enough money.", screen.ToString());

                // A served guest tips 35 % of the time (36 of 100 rolls).
                TipBox box = Main.propsSystem.tipBoxes[0];
                for (int i = 0; i < 100 && box.tipBoxMoneyAmount == 0; i++)
                {
                    box.AddTip(Satisfaction.happy);
                }
                int tips = box.tipBoxMoneyAmount;
                Assert.InRange(tips, 5, 20);
                float money = Economy.GetCurrency();
                session.Run("press e");
                Assert.Equal(money + tips, Economy.GetCurrency());
                Assert.Equal(0, box.tipBoxMoneyAmount);
            }
        }
    
        [Fact]
        public void DeveloperKey3BringsGuestsEOnTheSecondSwapsThemToTheFrontAndFDismissesTheFront()
        {
            using (Session session = new Session())
            {
                // Developer key 3 brings a guest at once, the cafe closed or not: two stand in line.
                StringWriter screen = LoadedCafe(session);
                CustomerManager customers = Main.customerManager;
                BaristaQueue line = customers.GetQueue(0);
                session.Run("press digit3", "press digit3");
                Until(session, () => customers.GetActiveOrder() != null && !line.GetCustomerByQueueIndex(1).isCustomerMoving);
                Assert.False(Main.cafeController.cafeAvailability);
                Customer first = line.GetCustomerByQueueIndex(0), second = line.GetCustomerByQueueIndex(1);
                Assert.NotNull(second);
                // From beside the line, E on the second guest's spot swaps them to the front.
                session.Run("look Queue1", "hold w 1.4", "look Spot1", "press e", "wait 3");
                Assert.Same(second, line.GetCustomerByQueueIndex(0));
                Assert.Same(first, line.GetCustomerByQueueIndex(1));
                Assert.Contains("[ordererName] " + second.customerName, screen.ToString());

                // F on the front guest sends them off as a failed order, with a review.
                session.Run("look Spot0", "press f", "wait 3");
                Assert.True(second.isCustomerLeaving);
                Assert.Same(first, line.GetCustomerByQueueIndex(0));
                Assert.Single(Main.reviewSystem.GetReviewList());
            }
        }
    
        [Fact]
        public void TheCheckoutSignClosesThePlayersLineOnlyWithABaristaLineOpenAndMovesItsGuests()
        {
            using (Session session = new Session())
            {
                StringWriter screen = OpenCafeWithAGuest(session);
                CustomerManager customers = Main.customerManager;
                Customer guest = customers.GetQueue(0).GetCustomerByQueueIndex(0);
                // The sign stands from the first cafe upgrade on (the upgrade tab's purchase).
                UpgradeSystem.UpgradeStage stage = Main.environmentUpgradeSystem.stages[0];
                stage.upgradeLevels[0].UnlockLevel();
                Main.environmentUpgradeSystem.UnlockStage(stage, false, stage.upgradeLevels[0]);
                session.Run("look Queue1", "hold w 1.4", "look CheckoutSign0", "press e", "wait 1");
                Assert.Contains("Hire a barista to serve this queue.", screen.ToString());
                Assert.True(customers.GetQueue(0).GetQueueStatus());

                // With a barista's line open (as hiring one opens it), the player's line closes.
                customers.GetQueue(1).SetQueueStatus(true);
                session.Run("press e", "wait 1");
                Assert.False(customers.GetQueue(0).GetQueueStatus());
                Assert.Contains("Checkout closed.", screen.ToString());
                Assert.Same(guest, customers.GetQueue(1).GetCustomerByQueueIndex(0));
                Assert.Null(customers.GetActiveOrder());
            }
        }

        [Fact]
        public void ClosingTimeSendsTheGuestsOffAndTheirTimeNoLongerRuns()
        {
            using (Session session = new Session())
            {
                StringWriter screen = OpenCafeWithAGuest(session);
                Customer guest = Main.customerManager.GetQueue(0).GetCustomerByQueueIndex(0);
                // Closing half a second before the guest's time runs out; the closing hour's call
                // (the hours themselves are the day's job).
                session.Run("wait " + (guest.currentOrderExpireTime - 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
                Main.cafeController.openCloseSign.ForceCloseCafe();
                session.Run("wait 1");
                Assert.True(guest.isCustomerLeaving);
                Assert.False(Main.cafeController.openCloseSign.systemStatus);

                session.Run("wait 2");
                Assert.False(guest.isOrderTimeExpired);
                Assert.DoesNotContain("A customer got tired of waiting and left.", screen.ToString());
            }
        }
    
        [Fact]
        public void TheWaitingGuestReviewsAndPopularityComeBackAfterSaveAndLoad()
        {
            using (Session session = new Session())
            {
                OpenCafeWithAGuest(session);
                Customer guest = Main.customerManager.GetQueue(0).GetCustomerByQueueIndex(0);
                string drink = guest.CustomerOrder.recipeOrders[0].coffeeRecipe.recipeKey;
                session.Run("click BuyFakeReviewButton");
                int[] reviews = Main.reviewSystem.GetReviewList();
                Main.cafeController.popularityController.AddPopularity(120);
                session.SaveAtTheBed();

                session.Restart();
                StringWriter screen = new StringWriter();
                Host.Output = screen;
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Customer back = Main.customerManager.GetQueue(0).GetCustomerByQueueIndex(0);
                Assert.Equal(drink, back.CustomerOrder.recipeOrders[0].coffeeRecipe.recipeKey);
                Assert.Contains("[ordererName] " + back.customerName, screen.ToString());
                Assert.Equal(reviews, Main.reviewSystem.GetReviewList());
                Assert.Single(Object.FindObjectsOfType<ReviewUIElement>());
                Assert.Equal(120, Main.cafeController.popularityController.GetRawPopularityExperience());
                Assert.Equal("2", Main._gameUIController.popularityLevelText.text);
            }
        }
    
        [Fact]
        public void AGuestStuckBehindAnotherGrumblesAWhileThenStops()
        {
            using (Session session = new Session())
            {
                // The tutorial's guests (developer key 3 in a new cafe) have no time limit.
                session.Run(Session.NewCafe);
                session.Run("press digit3", "press digit3");
                BaristaQueue line = Main.customerManager.GetQueue(0);
                Until(session, () => line.GetCustomerByQueueIndex(1) != null && !line.GetCustomerByQueueIndex(1).isCustomerMoving);
                Customer second = line.GetCustomerByQueueIndex(1);
                // After a minute behind, each try is a coin flip, the next about 35 seconds on.
                Until(session, () => second.isGrumbling, 900);
                Assert.True(second.isGrumbling);
                Assert.True(second.orderCanvas.GetComponent<CustomerHeadCanvas>().grumbledObj.activeSelf);
                session.Run("wait 3");
                Assert.False(second.isGrumbling);
            }
        }
    }
}
