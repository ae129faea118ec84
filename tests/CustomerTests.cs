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

        // A cafe past its tutorial (saved once, loaded back), open, its first guest waiting at the
        // front. The sign is opened through its load-time call until the sign's job lands.
        static StringWriter OpenCafeWithAGuest(Session session)
        {
            session.Run(Session.NewCafe);
            Object.FindObjectOfType<MainMenuController_H>().SaveGameSuccessUI(1);
            session.Run("wait 4");
            session.Restart();
            session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
            StringWriter screen = new StringWriter();
            Host.Output = screen;
            Main.cafeController.openCloseSign.Init(true);
            session.Run("wait 10");
            return screen;
        }

        // The guest's drinks as the machines would pour them, brought in through SpawnManager.
        static void PutOrderOnTray(CustomerOrder order, int drinks = 99)
        {
            foreach (CoffeeOrder drink in order.recipeOrders.GetRange(0, System.Math.Min(drinks, order.recipeOrders.Count)))
            {
                Container cup = Main.spawnManager.spawnObject(drink.cupSize.ToString(), "", new Vector3(0f, 1f, 1.5f), Quaternion.identity).GetComponent<Container>();
                foreach (RecipeItemSet set in drink.coffeeRecipe.GetSizeDetails(drink.cupSize).recipeItems)
                {
                    cup.AddFill(new CupFill(set.item, set.amount, 60f));
                }
                Main.customerManager.orderTray.AddToTray(cup);
            }
        }

        [Fact]
        public void AGuestOrdersAndTheBellServesTheTrayForPayPopularityAndAReview()
        {
            using (Session session = new Session())
            {
                StringWriter screen = OpenCafeWithAGuest(session);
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
                PutOrderOnTray(guest.CustomerOrder);
                Assert.All(Object.FindObjectsOfType<OrderUIItem>(), row => Assert.True(row.GetCompletionStatus()));
                float price = guest.GetOrderPrice(guest.CustomerOrder);
                float money = Economy.GetCurrency();
                session.Run("look TriggerButton", "press e", "wait 1");

                // Excellent: the full price, 20-24 popularity, a review of 4 or 5 stars.
                Assert.Equal(money + price, Economy.GetCurrency());
                Assert.InRange(Main.cafeController.popularityController.GetRawPopularityExperience(), 20, 24);
                Assert.InRange(Main.reviewSystem.GetReviewList()[0], 4, 5);
                Assert.Contains("A new review was added.", screen.ToString());
                Assert.Null(customers.GetActiveOrder());
                Assert.True(customers.orderTray.IsTrayEmpty());

                // The guest takes the free chair, and the bell has no order to serve now.
                session.Run("wait 3");
                Assert.True(guest.isCustomerSitting);
                session.Run("press e", "wait 1");
                Assert.Contains("There is no order.", screen.ToString());
            }
        }
    }
}
