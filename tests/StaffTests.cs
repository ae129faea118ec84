using System.Linq;
using StaffAI;
using TorviRa;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StaffTests
    {
        static MainSystemController Main => MainSystemController.MainController;
        static BaristaQueue Line1 => Main.customerManager.GetQueue(1);

        // The first barista line's order stand opens the tablet on the staff page; escape closes it.
        static readonly string[] WalkToStand = { "look Systems/CustomerManager/Queue1/CafePC", "hold w 1" };
        static readonly string[] OpenStaffPage = { "look Systems/CustomerManager/Queue1/CafePC", "press e", "wait 1" };

        // Buys the cafe's first stages on the upgrades page, which open the staff slots (1: a barista, 3: the cleaner).
        static string[] BuyStages(int count) => new[] { "click UpgradesTabButton" }
            .Concat(Enumerable.Range(1, count).SelectMany(i => new[] { "click BuyUpgrade_CafeUpgrade" + i, "wait 1" }))
            .Append("click StaffTabButton").ToArray();

        static System.DateTime Saved() => System.IO.Directory.GetFiles(Application.persistentDataPath + "/SaveFiles").Max(System.IO.File.GetLastWriteTimeUtc);

        static bool Info(string text) => Object.FindObjectsOfType<InfoUIObject>().Any(i => i.infoText.text.Contains(text));

        [Fact]
        public void TheStaffPageHiresABaristaFromTheDaysCandidatesWhoOpensTheirLine()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(1));
                session.Run("click HireBarista1", "wait 1");
                BaristaStaffUIElement novice = Object.FindObjectOfType<EmployeeHiringTabController>().baristaStaffUIElements[0];
                Assert.Equal("Amateur", novice.staffExperience.text);
                Assert.Equal("$40", novice.dailySalary.text);
                string name = novice.staffName.text;
                // Below popularity level 5 the second candidate's lock lies over the card and takes the click, money or not.
                session.Run("press digit1", "click HireCandidate1", "wait 1");
                Assert.True(Line1.assignedBarista == null);

                session.Run("click HireCandidate0", "wait 3");
                Assert.Equal(name, Line1.assignedBarista.staffData.StaffName);
                Assert.True(Line1.GetQueueStatus());
                Assert.True(Info("Staff member hired."));
                // 250 - 200 for the stage + 10000 (developer key 1) - 40, the first day's wage.
                Assert.Equal(10010f, Economy.GetCurrency());
                // The staff page shows them; they walked to their stand and wait for guests.
                Assert.Equal(name, Object.FindObjectsOfType<StaffUIItem>().First(s => s.staffIndex == 1).staffUIElement.staffName.text);
                Assert.True(Vector3.Distance(Line1.assignedBarista.transform.position, Line1.cafePC.GetComponent<InteractableItem>().GetItemFrontPosition()) < 1f);
                Assert.Equal("Waiting", Line1.assignedBarista.GetComponent<Barista>().baristaCanvas.statusText.text);
            }
        }

        [Fact]
        public void DismissingFromTheStaffPageClosesTheLineAndWagesAreBilledDailyUntilUnpaidWagesStopHiring()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(1));
                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 1");
                StaffAIController barista = Line1.assignedBarista;
                session.Run("click DismissBarista1", "wait 1");
                Assert.False(barista);
                Assert.Null(Line1.assignedBarista);
                Assert.False(Line1.GetQueueStatus());

                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 1");
                // The next day's bill: one day's wage, due in a day.
                session.Run("wait 120");
                Bill wage = Assert.Single(Main.billController.bills, b => b.type == BillType.StaffWage);
                Assert.Equal(40f, wage.cost);
                // Left unpaid a day, it sends the staff home and no one can be hired until it is paid.
                session.Run("wait 120");
                Assert.Null(Line1.assignedBarista);
                session.Run("press escape", "wait 1");
                session.Run(OpenStaffPage);
                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 1");
                Assert.Null(Line1.assignedBarista);
                Assert.True(Info("Pay your overdue bills first."));
            }
        }

        [Fact]
        public void AHiredCleanerFindsLitterWalksToItAndCleansItUntilDismissed()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // Money enough for three stages and a wage (developer key 1).
                session.Run("press digit1");
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(3));
                float money = Economy.GetCurrency();
                session.Run("click HireCleaner", "wait 1", "click HireCandidate0", "wait 1", "press escape");
                StaffAIController cleaner = Main.StaffManager.cleanerAIController;
                Assert.Equal(StaffType.Cleaner, cleaner.staffData.StaffType);
                Assert.Equal(money - 40f, Economy.GetCurrency());

                // The tutorial's 12 pieces of garbage; the cleaner walks to one and cleans it in 20 s.
                Assert.Equal(76f, Main.cleaningController.GetCleannessLevel());
                session.Run("wait 5");
                Assert.True(cleaner.GetComponent<Barista>().isCleanerWorking);
                Assert.Contains(Main.cleaningController.GetDirtItems(), d => Vector3.Distance(new Vector3(d.transform.position.x, 0f, d.transform.position.z),
                    new Vector3(cleaner.transform.position.x, 0f, cleaner.transform.position.z)) < 0.5f);
                session.Run("wait 20");
                Assert.Equal(11, Main.cleaningController.GetDirtItems().Count);
                Assert.Equal(78f, Main.cleaningController.GetCleannessLevel());

                // Dismissed from the staff page, the cleaner leaves and is no longer paid.
                session.Run(OpenStaffPage);
                session.Run("click DismissCleaner", "wait 1");
                Assert.False(cleaner);
                Assert.Null(Main.StaffManager.cleanerAIController);
            }
        }

        [Fact]
        public void HiredStaffTheirLineAndTheCleanerComeBackAfterSaveAndLoad()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                session.Run("press digit1");
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(3));
                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 1");
                session.Run("click HireCleaner", "wait 1", "click HireCandidate0", "wait 1", "press escape");
                string barista = Line1.assignedBarista.staffData.StaffName;
                string cleaner = Main.StaffManager.cleanerAIController.staffData.StaffName;
                session.Run("hold s 1");
                System.DateTime time = System.DateTime.UtcNow;
                session.SaveAtTheBed();
                // The cleaner at work may stand between the player and the bed for its 20 s: the player waits and saves again.
                for (int i = 0; i < 3 && Saved() < time; i++)
                {
                    session.Run("wait 20");
                    session.SaveAtTheBed();
                }
                Assert.True(Saved() > time);

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.Equal(barista, Line1.assignedBarista.staffData.StaffName);
                Assert.Equal(StaffPropertySet.StaffExperience.Novice, Line1.assignedBarista.staffData.StaffPropertySet.Experience);
                Assert.True(Line1.GetQueueStatus());
                Assert.Equal(cleaner, Main.StaffManager.cleanerAIController.staffData.StaffName);
                Assert.Equal(StaffType.Cleaner, Main.StaffManager.cleanerAIController.staffData.StaffType);
            }
        }

        [Fact]
        public void WithOnlyTheSecondBaristaHiredGuestsStillComeToTheirLineWhenThePlayersLineIsFull()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                // Money (developer key 1), popularity level 5 for six guests (key 2), the clock stopped (key 4); the cafe's
                // fourth stage opens the second barista's slot, and only that barista is hired.
                session.Run("press digit1", "press digit2", "press digit2", "press digit4");
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(4));
                session.Run("click HireBarista2", "wait 1", "click HireCandidate0", "wait 3", "press escape", "wait 1");
                BaristaQueue player = Main.customerManager.GetQueue(0), line2 = Main.customerManager.GetQueue(2);
                Assert.False(Line1.GetQueueStatus());
                Assert.True(line2.GetQueueStatus());

                // Guests (key 3) fill the player's line; the next guest comes on their own to the second barista's.
                for (int i = 0; i < 10 && player.baristaQueue.Count < player.spawnPositions.Length; i++)
                {
                    session.Run("press digit3", "wait 0.5");
                }
                Assert.True(line2.baristaQueue.Count < line2.spawnPositions.Length);
                Customer[] before = Object.FindObjectsOfType<Customer>();
                for (int i = 0; i < 60 && !line2.baristaQueue.Except(before).Any(); i++)
                {
                    session.Run("wait 1");
                }
                Assert.NotEmpty(line2.baristaQueue.Except(before));
            }
        }

        [Fact]
        public void AHiredBaristaMakesTheOrderOfAGuestInTheirLineAtTheMachinesAndTheGuestPays()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                // Only espresso on sale (the recipe book's toggles), the clock stopped (developer key 4) so the cafe stays open.
                session.Run("look RecipeBook", "press e", "wait 1", "click SaleToggle 2", "click SaleToggle 3", "click SaleToggle 4", "click SaleToggle 5",
                    "press escape", "wait 1", "press digit4");
                InventoryItem cup = Main.saveSystem.GetInventoryItemByIdn("shortcup");
                int cups = Main.warehouseController.GetItemCount(cup);
                Container beans = GameObject.Find("CoffeeBag").GetComponent<Container>();
                float bag = beans.fillList[0].GetFillAmount();
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(1));
                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 3", "press escape", "wait 1");
                // The player's own checkout closed at its sign; a guest still waiting from the tutorial's car park moves
                // to the barista and is served first; then a guest (developer key 3) queues in the barista's empty line.
                session.Run("look CheckoutSign0", "press e", "wait 1");
                for (int i = 0; i < 30 && Line1.baristaQueue.Count > 0; i++)
                {
                    session.Run("wait 5");
                }
                session.Run("press digit3", "wait 1");
                Customer guest = Line1.baristaQueue.First();
                float money = Economy.GetCurrency();

                // Cups from the stock at the cup holder, beans from the bag, the grinder, the espresso machine, back to the stand.
                for (int i = 0; i < 150 && Line1.baristaQueue.Contains(guest); i++)
                {
                    session.Run("wait 1");
                }
                Assert.DoesNotContain(guest, Line1.baristaQueue);
                Assert.True(guest.GetComponent<SatisfactionSystem>().satisfactions[(int)Satisfaction.happy].activeSelf);
                // A short espresso, $3, paid at 90 % by a happy guest; the barista's cups came from the stock, the beans from the bag.
                Assert.Equal(money + 2.7f, Economy.GetCurrency(), 2);
                Assert.True(Main.warehouseController.GetItemCount(cup) <= cups - 1);
                Assert.True(beans.fillList[0].GetFillAmount() <= bag - 30f + 0.01f);
            }
        }
    }
}
