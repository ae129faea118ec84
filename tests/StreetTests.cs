using System;
using System.Collections.Generic;
using System.IO;
using Play;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class StreetTests
    {
        static MainSystemController Game => MainSystemController.MainController;

        // A new cafe played through its tutorial, which leaves the sign open.
        static void ReadyCafe(Session session)
        {
            session.Run(Session.NewCafe);
            session.PlayTheTutorial();
        }

        // Starts the program again and loads the slot from the main menu.
        static void Load(Session session, int slot)
        {
            session.Restart();
            session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot" + slot, "wait 3");
        }

        // Lets the game run, a second at a time, until the condition holds or the time is up.
        static void Until(Session session, Func<bool> condition, int seconds)
        {
            for (int i = 0; i < seconds && !condition(); i++)
            {
                session.Run("wait 1");
            }
        }

        static string Since(StringWriter screen, string line)
        {
            string shown = screen.ToString();
            return shown.Substring(shown.LastIndexOf(line));
        }

        // The day from the start: E on the sign closes and opens the cafe; the clock (two minutes a day after the
        // tutorial) runs on, the cafe closes by itself at 20:00, its line empties and the sign stays closed; at the new
        // day come the save reminder and the day's bills; developer key 4 stops and restarts the clock; the day, the
        // open sign and the bills come back after save and load.
        [Fact]
        public void TheCafeOpensClosesAt20AndANewDayBringsItsNoticesAndBills()
        {
            using (Session session = new Session())
            {
                ReadyCafe(session);
                StringWriter screen = new StringWriter();
                Host.Output = screen;
                CafeController cafe = Game.cafeController;
                GameUIController hud = Game._gameUIController;
                session.Run("look OpenCloseSign", "press e", "wait 1");
                Assert.False(cafe.cafeAvailability);
                Assert.Contains("[Info] The cafe is closed.", screen.ToString());
                session.Run("press e", "wait 1");
                Assert.True(cafe.cafeAvailability);
                Assert.Contains("[Info] The cafe is open.", Since(screen, "The cafe is closed."));

                Until(session, () => !cafe.cafeAvailability, 100);
                Assert.StartsWith("20:", hud.timeText.text);
                Assert.Contains("[Info] The cafe is closed.", Since(screen, "The cafe is open."));
                session.Run("wait 1");
                Assert.Empty(Game.customerManager.GetQueue(0).baristaQueue);
                // Out of working hours the sign stays closed.
                session.Run("press e", "wait 1");
                Assert.False(cafe.cafeAvailability);
                Assert.Contains("[Info] You can't do that.", Since(screen, "[Info] The cafe is closed."));

                // The day counts from the first day's 08:00.
                Until(session, () => hud.dayText.text.EndsWith("2"), 100);
                Assert.Equal("Day: 2", hud.dayText.text);
                Assert.StartsWith("08:", hud.timeText.text);
                string shown = Since(screen, "[dayText] Day: 2");
                Assert.Contains("[Info] *** Don't forget to save your game.", shown);
                Assert.Contains("[infoText] First Day", shown);
                Bill rent = Game.billController.bills.Find(b => b.type == BillType.Rent);
                Assert.Equal("Rent", rent.uiElement.billName.text);
                Assert.Equal("Due in 3<color=green> - $10</color>", rent.uiElement.amount.text);
                Bill electricity = Game.billController.bills.Find(b => b.type == BillType.Electricity);
                Assert.InRange(electricity.cost, 10f, 19f);
                Assert.Equal(3, electricity.daysLeft);
                Host.Output = TextWriter.Null;

                // Developer key 4 stops the clock; pressed again, it runs it at 30 minutes a day (48 game minutes a minute).
                string time = hud.timeText.text;
                session.Run("press digit4", "wait 60");
                Assert.Equal(time, hud.timeText.text);
                session.Run("press digit4", "wait 60");
                Assert.InRange((TimeSpan.Parse(hud.timeText.text) - TimeSpan.Parse(time)).TotalMinutes, 47, 49);

                session.Run("look OpenCloseSign", "press e", "wait 1");
                session.SaveAtTheBed(2);
                Load(session, 2);
                Assert.Equal("Day: 2", Game._gameUIController.dayText.text);
                Assert.True(Game.cafeController.cafeAvailability);
                Assert.Equal(2, Game.billController.bills.Count);
                Assert.Equal("Due in 3<color=green> - $10</color>", Game.billController.bills.Find(b => b.type == BillType.Rent).uiElement.amount.text);
            }
        }

        // The sun, the ambient light and the fog follow the clock from noon into the night.
        [Fact]
        public void TheSunAndSkyFollowTheClockIntoTheNight()
        {
            using (Session session = new Session())
            {
                ReadyCafe(session);
                Light sun = GameObject.Find("Directional Light").GetComponent<Light>();
                Until(session, () => Game._gameUIController.timeText.text.StartsWith("12:"), 60);
                Assert.Equal(1.5f, sun.intensity);
                Assert.True(RenderSettings.ambientLight.r > 0.9f);
                Until(session, () => Game._gameUIController.timeText.text.StartsWith("22:"), 60);
                Assert.Equal(0.1f, sun.intensity);
                Assert.True(RenderSettings.fogColor.r < 0.3f);
            }
        }

        // The body guard upgrade, bought on the tablet, brings him to his post, also in the saved cafe. With the clock
        // stopped (developer key 4) and the cafe open, passers-by come only from popularity level 2 (developer key 2):
        // one lingers at a spot on the pavement, where the guard knocks him down, or at a free chair, where he is left
        // alone and goes; either way the passers-by list empties.
        [Fact]
        public void PassersByComeFromLevelTwoAndTheBodyGuardChasesThoseNearHisPost()
        {
            using (Session session = new Session())
            {
                ReadyCafe(session);
                session.Run("look CafeScreen", "press e", "wait 0.5", "click UpgradesTabButton", "click BuyUpgrade_BodyGuardUpgrade1", "click CloseTabletButton");
                Assert.True(GameObject.Find("BodyGuard").activeInHierarchy);
                session.SaveAtTheBed(2);
                Load(session, 2);
                Assert.True(GameObject.Find("BodyGuard").activeInHierarchy);
                NonCustomerManager passers = Game.nonCustomerManager;
                session.Run("press digit4", "wait 600");
                Assert.Empty(passers.nonCustomers);

                session.Run("press digit2");
                Until(session, () => passers.nonCustomers.Count > 0, 6000);
                Customer passer = passers.nonCustomers[0];
                session.Run("wait 1");
                Until(session, () => !passer.isCustomerMoving, 60);
                Assert.False(passer.isCustomerLeaving);
                Until(session, () => passer.damageHandler.isDead || passer == null, 200);
                Assert.Equal(passer.isNonCustomerActivated, passer.damageHandler.isDead);
                session.Run("wait 4");
                Assert.Empty(passers.nonCustomers);
                // Whichever way he went, his spot on the pavement is free for the next.
                Assert.DoesNotContain(passers.targetPositions, spot => spot.isFull);
            }
        }

        // One guest in five comes by car: it parks through the gate, its driver joins the line with an
        // order, and when the driver is back the car drives off and frees its spot. A driver who finds the line full
        // goes back at once.
        [Fact]
        public void ACarParksItsDriverQueuesAndTheSpotIsFreedWhenTheyDriveOff()
        {
            using (Session session = new Session())
            {
                ReadyCafe(session);
                CarParkingManager cars = Game.carParkingManager;
                // A guest or driver come during the tutorial waits with no timer (Customer.StartDeliverTimeExpire) and
                // fills the cafe (level 1: one guest); closing time sends them off. The next morning the player opens
                // the cafe and stops the clock.
                Until(session, () => Game._gameUIController.dayText.text.EndsWith("2"), 200);
                session.Run("look OpenCloseSign", "press e", "press digit4");
                Assert.True(Game.cafeController.cafeAvailability);
                List<Customer> earlier = new List<Customer>(cars.carParkings);
                Until(session, () => cars.carParkings.Exists(c => !earlier.Contains(c)), 3000);
                Customer car = cars.carParkings.Find(c => !earlier.Contains(c));
                TargetPositions spot = cars.targetPositions[car.customerManagerTargetPositionIndex];
                BaristaQueue line = Game.customerManager.GetQueue(0);
                // While this car parks, guests fill the line's three places (developer key 3).
                for (int i = 0; i < 3 && line.baristaQueue.Count < 3; i++)
                {
                    session.Run("press digit3");
                }
                Until(session, () => car == null, 300);
                Assert.True(car == null);
                Assert.False(spot.isFull);
                Assert.DoesNotContain(Object.FindObjectsOfType<Customer>(), c => c.parkedCar != null);

                earlier = new List<Customer>(cars.carParkings);
                Until(session, () => cars.carParkings.Exists(c => c != null && !earlier.Contains(c)), 3000);
                car = cars.carParkings.Find(c => c != null && !earlier.Contains(c));
                spot = cars.targetPositions[car.customerManagerTargetPositionIndex];
                Until(session, () => line.baristaQueue.Exists(c => c.parkedCar == car), 30);
                Customer driver = line.baristaQueue.Find(c => c.parkedCar == car);
                Assert.NotNull(driver.CustomerOrder);
                Assert.NotNull(driver.TargetPosition);
                Assert.True(Object.FindObjectOfType<GateDoor>().lastDoorOpenedTime > 0f);
                Assert.True(spot.isFull);

                Until(session, () => car == null, 300);
                Assert.True(car == null && driver == null);
                Assert.False(spot.isFull);
            }
        }

        // The front door opens as the player walks up and closes after; the cabinet's mini door opens
        // with e; the player's floor is known; cars run along the road's lanes.
        [Fact]
        public void DoorsOpenForThePlayerAndCarsRunAlongTheLanes()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Doors door = GameObject.Find("FrontDoor").GetComponent<Doors>();
                Assert.Equal(0, Game.utilityController.playerFloorId);
                session.Run("look FrontDoor", "hold w 0.5", "wait 1");
                Assert.True(door.isDoorOpen);
                Assert.NotEqual(Vector3.zero, door.doorGFX.transform.localPosition);
                session.Run("look CafePC", "hold w 1", "wait 1");
                Assert.False(door.isDoorOpen);

                // The cabinet's door swings open on its hinge, in place, and a second E closes it where it was.
                Transform cabinet = GameObject.Find("CabinetDoor").transform;
                Vector3 shut = cabinet.position;
                session.Run("look CabinetDoor", "press e", "wait 1");
                Assert.True(cabinet.GetComponent<MiniDoors>().isDoorOpen);
                Assert.InRange(Vector3.Distance(shut, cabinet.position), 0.1f, 0.5f);
                session.Run("look CabinetDoor", "press e", "wait 1");
                Assert.False(cabinet.GetComponent<MiniDoors>().isDoorOpen);
                Assert.Equal(shut, cabinet.position);
                Assert.Contains(Object.FindObjectOfType<TrafficController>().trafficObjects, car => car.transform.localPosition != Vector3.zero);
            }
        }
    }
}
