using TorviRa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void NewCafeFromTheMenuOpensTheGameWithStartingMoneyAndARunningClock()
        {
            using (Session session = new Session())
            {
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click NewGameButton", "wait 1",
                    "type CafeNameInputField Corner Cafe", "click StartGameButton", "wait 3");

                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal("Corner Cafe", PlayerPrefs.GetString("CafeName"));
                Assert.Equal(250f, Economy.GetCurrency());
                GameUIController hud = MainSystemController.MainController._gameUIController;
                Assert.Equal("$ 250.0", hud.money.text);

                string time = hud.timeText.text;
                session.Run("wait 10");
                Assert.NotEqual(time, hud.timeText.text);
                Assert.EndsWith("1", hud.dayText.text);
            }
        }
    }
}
