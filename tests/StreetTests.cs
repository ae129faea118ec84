using System.IO;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StreetTests
    {
        // A cafe past its tutorial, as a saved cafe loads from the menu; the screen's lines are kept.
        static StringWriter ReadyCafe(Session session)
        {
            session.Run(Session.NewCafe);
            Object.FindObjectOfType<MainMenuController_H>().SaveGameSuccessUI(1);
            session.Run("wait 4");
            session.Restart();
            StringWriter screen = new StringWriter();
            Host.Output = screen;
            session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
            return screen;
        }

        [Fact]
        public void TheSignOpensTheCafeAndItClosesByItselfAt20()
        {
            using (Session session = new Session())
            {
                StringWriter screen = ReadyCafe(session);
                CafeController cafe = MainSystemController.MainController.cafeController;
                session.Run("look OpenCloseSign", "press e", "wait 1");
                Assert.Contains("[Info] The cafe is open.", screen.ToString());
                Assert.True(cafe.cafeAvailability);

                // It stays open through the day and closes by itself as the clock reaches 20:00.
                for (int i = 0; i < 80 && cafe.cafeAvailability; i++)
                {
                    session.Run("wait 1");
                }
                Assert.StartsWith("20:", MainSystemController.MainController._gameUIController.timeText.text);
                Assert.False(cafe.cafeAvailability);
                string shown = screen.ToString();
                Assert.Contains("[Info] The cafe is closed.", shown.Substring(shown.IndexOf("The cafe is open.")));
                Host.Output = TextWriter.Null;
            }
        }

        [Fact]
        public void ANewDayComesWithItsNoticesAndBills()
        {
            using (Session session = new Session())
            {
                StringWriter screen = ReadyCafe(session);
                GameUIController hud = MainSystemController.MainController._gameUIController;
                // Two real minutes a day, counted from the first day's 08:00.
                for (int i = 0; i < 150 && !hud.dayText.text.EndsWith("2"); i++)
                {
                    session.Run("wait 1");
                }
                Assert.Equal("Day: 2", hud.dayText.text);
                Assert.StartsWith("08:", hud.timeText.text);
                string shown = screen.ToString();
                shown = shown.Substring(shown.IndexOf("[dayText] Day: 2"));
                Assert.Contains("[Info] *** Don't forget to save your game.", shown);
                Assert.Contains("[billName] Rent", shown);
                Assert.Contains("[amount] Due in 3<color=green> - $10</color>", shown);
                Assert.Contains("[billName] Electricity", shown);
                Bill electricity = MainSystemController.MainController.billController.bills.Find(b => b.type == BillType.Electricity);
                Assert.InRange(electricity.cost, 10f, 19f);
                Assert.Equal(3, electricity.daysLeft);
                Host.Output = TextWriter.Null;
            }
        }

        [Fact]
        public void TheSunAndSkyFollowTheClockIntoTheNight()
        {
            using (Session session = new Session())
            {
                ReadyCafe(session);
                Host.Output = TextWriter.Null;
                Light sun = GameObject.Find("Directional Light").GetComponent<Light>();
                WaitUntil(session, "12:");
                Assert.Equal(1.5f, sun.intensity);
                Assert.True(RenderSettings.ambientLight.r > 0.9f);
                WaitUntil(session, "22:");
                Assert.Equal(0.1f, sun.intensity);
                Assert.True(RenderSettings.fogColor.r < 0.3f);
            }
        }

        // Lets the game run until the clock shows the hour.
        static void WaitUntil(Session session, string hour)
        {
            for (int i = 0; i < 150 && !MainSystemController.MainController._gameUIController.timeText.text.StartsWith(hour); i++)
            {
                session.Run("wait 0.5");
            }
        }
    }
}
