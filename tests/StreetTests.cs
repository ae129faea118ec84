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
    }
}
