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

                session.Run("click HireCandidate0", "wait 3");
                Assert.Equal(name, Line1.assignedBarista.staffData.StaffName);
                Assert.True(Line1.GetQueueStatus());
                Assert.True(Info("Staff member hired."));
                // 250 - 200 for the stage - 40, the first day's wage.
                Assert.Equal(10f, Economy.GetCurrency());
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
                session.Run("hold s 0.4");
                session.SaveAtTheBed();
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
                // Takings enough for three stages and a wage.
                Economy.AddToCurrency(1000f);
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(3));
                session.Run("click HireCleaner", "wait 1", "click HireCandidate0", "wait 1", "press escape");
                StaffAIController cleaner = Main.StaffManager.cleanerAIController;
                Assert.Equal(StaffType.Cleaner, cleaner.staffData.StaffType);
                Assert.Equal(10f, Economy.GetCurrency());

                // A guest drops litter; the cleaner looks every 10 s, walks there and cleans it in 20 s.
                Vector3 spot = new Vector3(3f, 0f, -3f);
                Main.cleaningController.CreateDirt(spot, Quaternion.identity, DirtType.pickup);
                Assert.Equal(98f, Main.cleaningController.GetCleannessLevel());
                session.Run("wait 15");
                Assert.True(cleaner.GetComponent<Barista>().isCleanerWorking);
                Assert.True(Vector3.Distance(new Vector3(spot.x, 0f, spot.z), new Vector3(cleaner.transform.position.x, 0f, cleaner.transform.position.z)) < 0.5f);
                session.Run("wait 20");
                Assert.Empty(Main.cleaningController.GetDirtItems());
                Assert.Equal(100f, Main.cleaningController.GetCleannessLevel());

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
                session.Run("hold s 0.4");
                session.SaveAtTheBed();
                Economy.AddToCurrency(600f);
                session.Run(WalkToStand);
                session.Run(OpenStaffPage);
                session.Run(BuyStages(3));
                session.Run("click HireBarista1", "wait 1", "click HireCandidate0", "wait 1");
                session.Run("click HireCleaner", "wait 1", "click HireCandidate0", "wait 1", "press escape");
                string barista = Line1.assignedBarista.staffData.StaffName;
                string cleaner = Main.StaffManager.cleanerAIController.staffData.StaffName;
                session.Run("hold s 1");
                session.SaveAtTheBed();

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.Equal(barista, Line1.assignedBarista.staffData.StaffName);
                Assert.Equal(StaffPropertySet.StaffExperience.Novice, Line1.assignedBarista.staffData.StaffPropertySet.Experience);
                Assert.True(Line1.GetQueueStatus());
                Assert.Equal(cleaner, Main.StaffManager.cleanerAIController.staffData.StaffName);
                Assert.Equal(StaffType.Cleaner, Main.StaffManager.cleanerAIController.staffData.StaffType);
            }
        }
    }
}
