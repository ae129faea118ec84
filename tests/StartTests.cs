/*
 * End-to-end tests of the cafe game's start flows, each driving it through a Session that runs
 * scripted input steps ("click", "press", "hold", "look", "wait") and is disposed when the test
 * ends. After each flow they check the active scene, PlayerPrefs, the Economy balance and HUD
 * text. Scene build index 1 is the cafe and 0 is the menu, so a failed start shows up as staying
 * at 0.
 */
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
                // Session.NewCafe is the menu sequence that starts a cafe named "Corner Cafe", as
                // the next asserts confirm.
                session.Run(Session.NewCafe);

                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal("Corner Cafe", PlayerPrefs.GetString("CafeName"));
                Assert.Equal(250f, Economy.GetCurrency());
                GameUIController hud = MainSystemController.MainController._gameUIController;
                // The HUD writes money as "$ " plus one decimal place, so 250 shows as "$ 250.0".
                Assert.Equal("$ 250.0", hud.money.text);

                // The clock text is captured first so the ten-second wait can prove the clock runs
                // rather than stands still.
                string time = hud.timeText.text;
                session.Run("wait 10");
                Assert.NotEqual(time, hud.timeText.text);
                Assert.EndsWith("1", hud.dayText.text);
            }
        }

        [Fact]
        public void SavingAtTheBedIsRefusedDuringTheTutorialAndAfterItTheSlotIsListedAndLoadsBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look Bed", "press e", "wait 1", "click SaveButton");
                // Saving before the tutorial ends shows an info message and never opens the slot
                // canvas.
                Assert.Contains(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == "Complete the tutorial first.");
                Assert.False(MainSystemController.MainController._gameUIController.menuController.LoadSingleSlotCanvas.activeSelf);
                session.Run("click CloseButton", "wait 1");
                // The tutorial's last step allows saving; its save ends the tutorial: +500, its achievement.
                session.PlayTheTutorial();
                Assert.Equal(583f, Economy.GetCurrency());
                // The balance is checked before this key press and the save so that the loaded
                // value can be compared against it.
                session.Run("press digit1", "wait 1");
                session.SaveAtTheBed(2);
                Assert.Contains(Object.FindObjectsOfType<AchNotifUIObject>(), n => n.notifyText.text == "Game saved.");
                GameObject reminder = MainSystemController.MainController._gameUIController._OverlayController.dontForgetToSaveGame;
                Assert.False(reminder.activeSelf);
                // After a save the reminder is hidden, and it is shown again within 31 seconds.
                session.Run("wait 31");
                Assert.True(reminder.activeSelf);

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1");
                Assert.Equal("Corner Cafe", GameObject.Find("LoadSlot2NameText").GetComponent<TMPro.TMP_Text>().text);
                // A slot that has been written shows some date text; only a non-empty value is
                // required.
                Assert.NotEqual("", GameObject.Find("LoadSlot2DateText").GetComponent<TMPro.TMP_Text>().text);
                session.Run("click LoadSlot2", "wait 3");

                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                // The loaded 10583 is exactly 10000 above the 583 checked before the key press and
                // save, so whatever changed the money in between was saved with it.
                Assert.Equal("$ 10583.0", MainSystemController.MainController._gameUIController.money.text);
                Assert.True(MainSystemController.MainController.cafeController.isTutorialCompleted);
                Assert.True(MainSystemController.MainController.achievementController.achievementList[0].GetAchievementStatus());
            }
        }

        [Fact]
        public void ThePlayerWalksAndTurnsTowardWhatTheyLookAt()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Transform player = GameObject.FindWithTag("Player").transform;
                Vector3 start = player.position;
                session.Run("hold w 1");
                float walked = Vector3.Distance(start, player.position);
                Assert.True(walked > 1f);
                // Shift sprints twice as fast; crouched (c), the player is lower and walks at half the pace.
                start = player.position;
                session.Run("hold w+leftShift 1");
                // Twice the speed is tested against 1.8 times the walked distance, which leaves
                // room for acceleration and frame timing.
                Assert.True(Vector3.Distance(start, player.position) > 1.8f * walked);
                start = player.position;
                CharacterController body = player.GetComponent<CharacterController>();
                float height = body.height;
                session.Run("press c", "hold w 1");
                // Half the pace is tested against 0.7 times the walked distance, for the same
                // slack.
                Assert.True(Vector3.Distance(start, player.position) < 0.7f * walked);
                Assert.True(body.height < height);

                session.Run("look CafePC", "wait 1");
                Transform view = Camera.main.transform;
                Vector3 toTarget = GameObject.Find("CafePC").transform.position - view.position;
                // A dot product above 0.99 means the camera points within about 8 degrees of the
                // target.
                Assert.True(Vector3.Dot(view.forward, toTarget.normalized) > 0.99f);
            }
        }

        [Fact]
        public void TheMenuNamesANamelessCafeAndRefusesAnEmptySaveSlot()
        {
            using (Session session = new Session())
            {
                // Slot 1 holds no save, so clicking it leaves the menu scene (index 0) active.
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

                session.Restart();
                // Starting without typing a name gives the cafe the default name checked below.
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click NewGameButton", "wait 1", "click StartGameButton", "wait 3");
                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal("Barista Coffee", PlayerPrefs.GetString("CafeName"));
            }
        }
    }
}
