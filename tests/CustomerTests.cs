using System.IO;
using System.Linq;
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
        static BaristaQueue Line => Main.customerManager.GetQueue(0);
        static Customer Front => Line.GetCustomerByQueueIndex(0);

        // A new cafe played through its tutorial (which opens the cafe and serves the tutorial guest); the
        // screen from then on.
        static StringWriter Tutored(Session session)
        {
            session.Run(Session.NewCafe);
            session.PlayTheTutorial();
            StringWriter screen = new StringWriter();
            Host.Output = screen;
            return screen;
        }

        // Lets the game run a second at a time until the condition holds (at most four minutes).
        static void Until(Session session, System.Func<bool> done, int seconds = 240)
        {
            for (int i = 0; i < seconds && !done(); i++)
            {
                session.Run("wait 1");
            }
        }

        // Only espresso on sale (the recipe book's other rows off), so guests order what the coffee bar makes.
        static readonly string[] EspressoOnly = { "look RecipeBook", "press e", "wait 1", "click SaleToggle 2", "click SaleToggle 3",
            "click SaleToggle 4", "click SaleToggle 5", "press escape", "wait 1" };

        // An espresso at the coffee bar after the tutorial: beans into the grinder, the spent grounds knocked out,
        // a fresh dose ground into the portafilter, a short cup from the cup holder under the spout, then the cup
        // taken up (R) and put on the tray (E).
        static readonly string[] EspressoOnTheTray =
        {
            "look CoffeeBag", "hold r 0.5", "look GrinderHopper", "wait 0.1", "hold r 5", "look EspressoCounter", "wait 0.1", "press e",
            "wait 0.5", "look Portafilter", "hold r 0.5", "look KnockBox", "wait 0.1", "press e", "wait 0.5", "look GrinderOutputSlot",
            "wait 0.1", "press e", "wait 0.5", "look GrinderButton", "wait 0.1", "press e", "wait 3.5", "look Portafilter", "hold r 0.5",
            "look EspressoInputSlot", "wait 0.1", "press e", "wait 0.5", "look CupHolderShort", "press e", "wait 0.5",
            "look EspressoOutputSlot", "wait 0.1", "press e", "wait 0.5", "look EspressoButton", "wait 0.1", "press e", "wait 3.5",
            "look EspressoOutputSlot", "hold r 0.5", "look OrderTray", "wait 0.1", "press e", "wait 0.5"
        };

        static readonly string[] RingTheBell = { "look TriggerButton", "press e", "wait 1" };

        // The front guest's order made and put on the tray, a cup a drink, then the bell rung.
        static void Serve(Session session)
        {
            foreach (CoffeeOrder drink in Front.CustomerOrder.recipeOrders)
            {
                session.Run(EspressoOnTheTray);
            }
            session.Run(RingTheBell);
        }

        [Fact]
        public void AGuestsEspressoMadeAtTheBarGoesOnTheTrayTheBellServesItForPayPopularityAReviewASeatAndTipsForTheWallet()
        {
            using (Session session = new Session())
            {
                StringWriter screen = Tutored(session);
                // The tutorial opened the cafe and served its guest: 3 paid, one review.
                Assert.Equal(583f, Economy.GetCurrency());
                Assert.True(Main.cafeController.openCloseSign.systemStatus);
                Assert.Single(Main.reviewSystem.GetReviewList());
                CustomerManager customers = Main.customerManager;

                // The clock stopped (developer key 4), only espresso on sale; a regular guest comes to order one
                // once the tutorial guest has left the chair.
                session.Run("press digit4");
                session.Run(EspressoOnly);
                Until(session, () => customers.chairs.All(c => !c.isFull));
                Until(session, () => Front != null && customers.GetActiveOrder() != null && Front.currentOrderExpireTime > 40f
                    && !Front.isCustomerMoving && Front.CustomerOrder.recipeOrders.All(d => d.coffeeRecipe.recipeKey == "coffee_espresso"));
                session.Run("wait 1");
                Customer guest = Front;
                Assert.NotNull(guest);
                OrderListController orders = customers.orderListController;
                Assert.Equal(guest.customerName, orders.ordererName.text);
                Assert.Equal("Short - Espresso", Object.FindObjectOfType<OrderUIItem>().orderName.text);

                // The bell refuses an empty tray; the drink on the tray ticks its row.
                session.Run(RingTheBell);
                Assert.Contains("The order tray is empty.", screen.ToString());
                foreach (CoffeeOrder drink in guest.CustomerOrder.recipeOrders)
                {
                    session.Run(EspressoOnTheTray);
                }
                Assert.All(Object.FindObjectsOfType<OrderUIItem>(), row => Assert.True(row.GetCompletionStatus()));
                float price = guest.GetOrderPrice(guest.CustomerOrder);
                float money = Economy.GetCurrency();
                int popularity = Main.cafeController.popularityController.GetRawPopularityExperience();
                session.Run(RingTheBell);

                // Excellent: the full price, 20-24 popularity, a review of 4 or 5 stars on the review tab.
                Assert.Equal(money + price, Economy.GetCurrency());
                Assert.InRange(Main.cafeController.popularityController.GetRawPopularityExperience() - popularity, 20, 24);
                Assert.Equal(2, Main.reviewSystem.GetReviewList().Length);
                Assert.InRange(Main.reviewSystem.GetReviewList()[1], 4, 5);
                Assert.Equal(2, Object.FindObjectsOfType<ReviewUIElement>().Length);
                Assert.Contains("A new review was added.", screen.ToString());
                Assert.DoesNotContain(guest, Line.baristaQueue);
                Assert.True(customers.orderTray.IsTrayEmpty());

                // The guest takes the free chair; after 45-120 seconds at the table leaves by the exit and is gone.
                Until(session, () => guest.isCustomerSitting);
                Assert.True(guest.isCustomerSitting);
                session.Run("wait 45");
                Until(session, () => guest == null);
                Assert.True(guest == null);
                Assert.All(customers.chairs, chair => Assert.False(chair.isFull));

                // Served guests tip into the tip box 36 % of the time (developer key 3 brings the next guest once the
                // last has gone: one sitting at the chair or walking from it stands between the player and the tray);
                // E on the box moves the tips to the wallet, and on the empty box takes nothing.
                TipBox box = Main.propsSystem.tipBoxes[0];
                Customer last = guest;
                for (int i = 0; i < 15 && box.tipBoxMoneyAmount == 0; i++)
                {
                    Until(session, () => last == null);
                    session.Run("press digit3");
                    Until(session, () => Front != null && customers.GetActiveOrder() != null && !Front.isCustomerMoving && Front.currentOrderExpireTime > 30f);
                    last = Front;
                    Serve(session);
                }
                int tips = box.tipBoxMoneyAmount;
                Assert.True(tips > 0);
                Until(session, () => last == null);
                money = Economy.GetCurrency();
                session.Run("look TipBox", "press e", "wait 1");
                Assert.Equal(money + tips, Economy.GetCurrency());
                Assert.Equal(0, box.tipBoxMoneyAmount);
                session.Run("press e", "wait 1");
                Assert.Contains("Not enough money.", screen.ToString());
            }
        }

        [Fact]
        public void AGuestWaitsWithinCapacityThenTimesOutLittersAndLeavesByTheExit()
        {
            using (Session session = new Session())
            {
                StringWriter screen = Tutored(session);
                session.Run("press digit4");
                Until(session, () => Main.customerManager.GetActiveOrder() != null && !Front.isCustomerMoving);
                // A guest who came while the tutorial ran (a parked car's driver) holds the tutorial's untimed order and
                // the line's only place: F from beside the line sends them off.
                if (Front.currentOrderExpireTime > 100f)
                {
                    session.Run("look Queue1", "hold w 1.4", "look Spot0", "press f", "wait 3");
                    Until(session, () => Main.customerManager.GetActiveOrder() != null && Front.currentOrderExpireTime < 100f);
                }
                Customer guest = Front;
                int reviews = Main.reviewSystem.GetReviewList().Length;
                int litter = Main.cleaningController.GetDirtItems().Count;
                // Level 1 holds floor(1 * 1.3) = 1 guest, however long the spawn wait (45 - 2 s); drivers of parked cars
                // come on their own.
                for (int i = 0; i < 90 && !guest.isOrderTimeExpired; i++)
                {
                    Assert.True(Line.baristaQueue.Count(c => c.parkedCar == null) <= 1);
                    session.Run("wait 1");
                }
                Assert.Contains("A customer got tired of waiting and left.", screen.ToString());
                Assert.True(guest.isCustomerLeaving);
                Assert.Equal(reviews, Main.reviewSystem.GetReviewList().Length);

                Until(session, () => guest == null);
                Assert.True(guest == null);
                Assert.True(Main.cleaningController.GetDirtItems().Count > litter);
                // The next guest comes once the last is gone.
                Until(session, () => Main.customerManager.GetActiveOrder() != null);
                Assert.NotSame(guest, Front);

                // The customer skill adds its value (10) to the capacity: a second guest joins the line.
                session.Run("look Systems/CustomerManager/Queue1/CafePC", "hold w 1", "look Systems/CustomerManager/Queue1/CafePC", "press e",
                    "wait 0.5", "click CafeSkillsTabButton", "wait 2.5", "click BuySkill_Customer", "wait 0.5", "click CloseTabletButton");
                Until(session, () => Line.baristaQueue.Count(c => c.parkedCar == null) >= 2, 120);
                Assert.Equal(11, Main.customerManager.maxCustomerCapacity);
                Assert.Equal(2, Line.baristaQueue.Count(c => c.parkedCar == null));
            }
        }

        [Fact]
        public void PopularityCountsRawExperienceAndLevelsUpOnTheHud()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                StringWriter screen = new StringWriter();
                Host.Output = screen;
                // The Popularity skill bought on the tablet shows 10 more, but the bonus must not add up in the raw value.
                session.Run("look CafeScreen", "press e", "wait 0.5", "click CafeSkillsTabButton", "wait 2.5", "click BuySkill_Popularity",
                    "wait 0.5", "click CloseTabletButton", "wait 0.5");
                PopularityController popularity = Main.cafeController.popularityController;
                Assert.Equal(10, popularity.PopularityExperience);
                // Developer key 2: +1000 each.
                session.Run("press digit2", "wait 0.5", "press digit2", "wait 1");
                Assert.Equal(2000, popularity.GetRawPopularityExperience());
                Assert.Equal(2010, popularity.PopularityExperience);
                // Levels from 100, 300, 700, 1600.
                Assert.Equal(5, popularity.PopularityLevel);
                Assert.Equal("5", Main._gameUIController.popularityLevelText.text);
                Assert.Contains("Popularity increased!", screen.ToString());
                // The last threshold, 5 000 000, makes level 14, and gains past it still show on the HUD.
                for (int i = 0; i < 4999; i++)
                {
                    session.Run("press digit2");
                }
                Assert.Equal(14, popularity.PopularityLevel);
                Assert.Equal("14", Main._gameUIController.popularityLevelText.text);
            }
        }

        [Fact]
        public void AnOrderWithSomeDrinksRightGetsAPartialScoreAndOneWithNoneFails()
        {
            using (Session session = new Session())
            {
                Tutored(session);
                // An espresso made at the bar, taken from the tray into the hand.
                session.Run("press digit4");
                session.Run(EspressoOnTheTray);
                session.Run("look OrderTray", "wait 0.1", "hold r 0.5");
                Container cup = Main.pickupManager.GetPickedItem().GetComponent<Container>();
                Assert.InRange(cup.GetCupTotalAmount(), 25f, 35f);
                CoffeeRecipe espresso = Main.cafeController.GetRecipeByKey("coffee_espresso");
                CoffeeRecipe filter = Main.cafeController.GetRecipeByKey("coffee_filtercoffee");
                CustomerOrder order = new CustomerOrder();
                order.AddToCoffeeList(new CoffeeOrder(espresso, CupSize.shortCup));
                order.AddToCoffeeList(new CoffeeOrder(filter, CupSize.shortCup));
                DeliveredOrder delivered = new DeliveredOrder();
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
                StringWriter screen = Tutored(session);
                session.Run("press digit4");
                float money = Economy.GetCurrency();
                session.Run("click BuyFakeReviewButton");
                Assert.Equal(money - 50f, Economy.GetCurrency());
                int[] reviews = Main.reviewSystem.GetReviewList();
                Assert.Equal(2, reviews.Length);
                Assert.InRange(reviews[1], 3, 5);
                Assert.Equal(reviews.Average().ToString("0.0"), Main.reviewSystem.overallReviewScoreTopText.text);

                session.Run("wait 30", "click BuyFakeReviewButton", "wait 1");
                Assert.Equal(money - 50f, Economy.GetCurrency());
                Assert.Contains("until new reviews can be bought.", screen.ToString());

                session.Run("wait 33", "click BuyFakeReviewButton");
                Assert.Equal(money - 100f, Economy.GetCurrency());
                Assert.Equal(3, Main.reviewSystem.GetReviewList().Length);
            }
        }

        [Fact]
        public void DeveloperKey3BringsGuestsEOnTheSecondSwapsThemToTheFrontAndFDismissesTheFront()
        {
            using (Session session = new Session())
            {
                // The clock stopped and the sign turned to closed.
                StringWriter screen = Tutored(session);
                session.Run("press digit4", "look OpenCloseSign", "press e", "wait 1");
                Assert.False(Main.cafeController.cafeAvailability);
                session.Run("press digit3", "press digit3");
                Until(session, () => Line.baristaQueue.Count >= 2 && Line.baristaQueue.All(c => !c.isCustomerMoving));
                // Developer key 3 still brings guests.
                Customer first = Line.GetCustomerByQueueIndex(0), second = Line.GetCustomerByQueueIndex(1);
                Assert.NotNull(second);
                int reviews = Main.reviewSystem.GetReviewList().Length;
                // From beside the line, E on the second guest's spot swaps them to the front.
                session.Run("look Queue1", "hold w 1.4", "look Spot1", "press e", "wait 3");
                Assert.Same(second, Line.GetCustomerByQueueIndex(0));
                Assert.Same(first, Line.GetCustomerByQueueIndex(1));
                Assert.Contains("[ordererName] " + second.customerName, screen.ToString());

                // F on the front guest sends them off as a failed order, with a review.
                session.Run("look Spot0", "press f", "wait 3");
                Assert.True(second.isCustomerLeaving);
                Assert.Same(first, Line.GetCustomerByQueueIndex(0));
                Assert.Equal(reviews + 1, Main.reviewSystem.GetReviewList().Length);
            }
        }

        [Fact]
        public void TheCheckoutSignClosesThePlayersLineOnlyWithABaristaLineOpenAndMovesItsGuests()
        {
            using (Session session = new Session())
            {
                StringWriter screen = Tutored(session);
                CustomerManager customers = Main.customerManager;
                // At the first barista line's order stand: the cafe's first stage bought on the upgrades page puts
                // up the checkout signs.
                session.Run("press digit4", "look Systems/CustomerManager/Queue1/CafePC", "hold w 1");
                session.Run("look Systems/CustomerManager/Queue1/CafePC", "press e", "wait 1", "click UpgradesTabButton",
                    "click BuyUpgrade_CafeUpgrade1", "wait 1", "press escape", "wait 1");
                Until(session, () => customers.GetActiveOrder() != null);
                Customer guest = Front;
                session.Run("look CheckoutSign0", "press e", "wait 1");
                Assert.Contains("Hire a barista to serve this queue.", screen.ToString());
                Assert.True(Line.GetQueueStatus());

                // With a barista hired on the staff page, their line is open and the player's line closes.
                session.Run("look Systems/CustomerManager/Queue1/CafePC", "press e", "wait 1", "click StaffTabButton", "click HireBarista1",
                    "wait 1", "click HireCandidate0", "wait 1", "press escape", "wait 1");
                Assert.True(customers.GetQueue(1).GetQueueStatus());
                session.Run("look CheckoutSign0", "press e", "wait 1");
                Assert.False(Line.GetQueueStatus());
                Assert.Contains("Checkout closed.", screen.ToString());
                Assert.Contains(guest, customers.GetQueue(1).baristaQueue);
                Assert.Null(customers.GetActiveOrder());
            }
        }

        [Fact]
        public void ClosingTimeSendsTheGuestsOffAndTheirTimeNoLongerRuns()
        {
            using (Session session = new Session())
            {
                // The day after the tutorial lasts 2 minutes; the clock is stopped (developer key 4) half an hour
                // before closing until a guest waits with most of their time ahead, then runs at 30 minutes a day.
                StringWriter screen = Tutored(session);
                Until(session, () => string.CompareOrdinal(Main.cafeController.TimeSystem.GetTime(), "19:30") >= 0);
                session.Run("press digit4");
                Until(session, () => Main.customerManager.GetActiveOrder() != null && Front.currentOrderExpireTime > 45f);
                Customer guest = Front;
                screen.GetStringBuilder().Clear();
                session.Run("press digit4");
                Until(session, () => guest.isCustomerLeaving, 60);
                Assert.True(guest.isCustomerLeaving);
                Assert.False(Main.cafeController.openCloseSign.systemStatus);
                Assert.Contains("The cafe is closed.", screen.ToString());
                // No guest comes any more: once all have gone (one at the chair or walking from it stands in the bell's
                // line of sight), the bell has no order to serve.
                Until(session, () => Object.FindObjectsOfType<Customer>().All(c => c.damageHandler._charType != CharType.customer));
                session.Run(RingTheBell);
                Assert.Contains("There is no order.", screen.ToString());

                session.Run("wait 50");
                Assert.False(guest.isOrderTimeExpired);
                Assert.DoesNotContain("A customer got tired of waiting and left.", screen.ToString());
            }
        }

        [Fact]
        public void ACupLeftOnTheTrayAtClosingComesBackAfterSaveAndLoadAndTheBellServesItToTheNextGuest()
        {
            using (Session session = new Session())
            {
                // The last guest of the day gets an espresso on the tray (the clock stopped meanwhile) and goes at closing.
                Tutored(session);
                Until(session, () => string.CompareOrdinal(Main.cafeController.TimeSystem.GetTime(), "19:30") >= 0);
                session.Run("press digit4");
                Until(session, () => Main.customerManager.GetActiveOrder() != null && Front.currentOrderExpireTime > 45f && !Front.isCustomerMoving);
                session.Run(EspressoOnTheTray);
                Customer last = Front;
                session.Run("press digit4");
                Until(session, () => last.isCustomerLeaving, 60);
                Assert.Null(Main.customerManager.GetActiveOrder());
                session.SaveAtTheBed();

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.False(Main.customerManager.orderTray.IsTrayEmpty());
                // The next morning the first guest's order is served from the tray.
                Until(session, () => string.CompareOrdinal(Main.cafeController.TimeSystem.GetTime(), "08:00") >= 0
                    && string.CompareOrdinal(Main.cafeController.TimeSystem.GetTime(), "19:00") < 0);
                session.Run("press digit4", "look OpenCloseSign", "press e", "wait 1");
                Until(session, () => Main.customerManager.GetActiveOrder() != null && !Front.isCustomerMoving);
                Customer guest = Front;
                session.Run(RingTheBell);
                Assert.True(guest.isCustomerLeaving);
                Assert.True(Main.customerManager.orderTray.IsTrayEmpty());
            }
        }

        [Fact]
        public void TheWaitingGuestReviewsAndPopularityComeBackAfterSaveAndLoad()
        {
            using (Session session = new Session())
            {
                Tutored(session);
                session.Run("press digit4");
                Until(session, () => Main.customerManager.GetActiveOrder() != null);
                string drink = Front.CustomerOrder.recipeOrders[0].coffeeRecipe.recipeKey;
                session.Run("click BuyFakeReviewButton", "press digit2", "wait 1");
                int[] reviews = Main.reviewSystem.GetReviewList();
                int popularity = Main.cafeController.popularityController.GetRawPopularityExperience();
                session.SaveAtTheBed();

                session.Restart();
                StringWriter screen = new StringWriter();
                Host.Output = screen;
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Customer back = Front;
                Assert.Equal(drink, back.CustomerOrder.recipeOrders[0].coffeeRecipe.recipeKey);
                Assert.Contains("[ordererName] " + back.customerName, screen.ToString());
                Assert.Equal(reviews, Main.reviewSystem.GetReviewList());
                Assert.Equal(reviews.Average().ToString("0.0"), Main.reviewSystem.overallReviewScoreTopText.text);
                Assert.Equal(2, Object.FindObjectsOfType<ReviewUIElement>().Length);
                Assert.Equal(popularity, Main.cafeController.popularityController.GetRawPopularityExperience());
                Assert.Equal("4", Main._gameUIController.popularityLevelText.text);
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
                Until(session, () => Line.GetCustomerByQueueIndex(1) != null && !Line.GetCustomerByQueueIndex(1).isCustomerMoving);
                Customer second = Line.GetCustomerByQueueIndex(1);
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
