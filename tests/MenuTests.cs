/*
 * These tests drive the main menu and the in-game menus through a Session that runs scripted steps
 * such as wait, click, set, press, hold, drag and look, then check the results on the main-menu
 * controller, in PlayerPrefs and in Unity's global settings. Each test opens its own Session in a
 * using block, so it is disposed when the test ends. Some tests call Restart and check the same
 * values again, which tests that choices carry into a new start. Session.NewCafe and
 * PlayTheTutorial bring a test into a running cafe before its in-game checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The property calls FindObjectOfType on every access, so after a Restart it returns
        /// whichever controller is loaded then, not an instance from before.
        /// </summary>
        static MainMenuController_H Menu => Object.FindObjectOfType<MainMenuController_H>();

        [Fact]
        public void SettingsAreAppliedKeptAndRestoredAndTheFieldOfViewFollowsInTheGame()
        {
            using (Session session = new Session())
            {
                // The two QualityRightButton clicks followed by the apply are expected to leave
                // the stored quality index at 5, as checked further down.
                session.Run("wait 1", "click OptionsButton", "wait 1", "click GraphicsButton", "wait 1", "click ResolutionButton",
                    "click ApplyResolutionButton", "click QualityRightButton", "click QualityRightButton", "click ApplyQualityButton", "set FOVSlider 95", "set FPSCapSlider 144");
                // The FPS cap label shows the slider value in parentheses, and the same value goes
                // to Application.targetFrameRate.
                Assert.Equal("(144)", Menu.FPSCapText.text);
                Assert.Equal(144, Application.targetFrameRate);
                session.Run("set SoundsSlider 0.5", "set VSyncSwitch 1");
                Assert.Equal(0.5f, AudioListener.volume);
                // With VSync on, the label shows "(VSYNC)" instead of the number, and vSyncCount
                // becomes 1.
                Assert.Equal("(VSYNC)", Menu.FPSCapText.text);
                Assert.Equal(1, QualitySettings.vSyncCount);
                session.Run("set VSyncSwitch 0");
                Assert.Equal(5, PlayerPrefs.GetInt("currentQualityIndex"));

                // The resolution, quality and field of view chosen before the restart are expected
                // to be shown again without any clicks.
                session.Restart();
                session.Run("wait 1");
                Assert.Equal("1280 X 720", Menu.ResolutionValue.text);
                Assert.Equal(1280, Screen.width);
                Assert.Equal(5, PlayerPrefs.GetInt("currentQualityIndex"));
                Assert.Equal("(95)", Menu.FOVSliderText.text);

                session.Run(Session.NewCafe);
                // Assert.Same compares references, so the active render pipeline must be the exact
                // asset at index 5 of QualityPipelines.
                Assert.Same(Menu.QualityPipelines[5], QualitySettings.renderPipeline);
                // The last argument is a precision of one decimal place, so small float error in
                // the camera's field of view still passes.
                Assert.Equal(95f, Camera.main.fieldOfView, 1);
                // The options menu is opened from the in-game pause menu, where time is stopped.
                // The camera must take the new field of view at once.
                session.Run("press escape", "wait 1", "click OptionsButton", "wait 1", "click GraphicsButton", "wait 1", "set FOVSlider 70", "wait 1");
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(70f, Camera.main.fieldOfView, 1);
            }
        }

        [Fact]
        public void TheChosenCharacterIsShownTurnedByDraggingAndKept()
        {
            using (Session session = new Session())
            {
                // Choosing the female character stores 1 under characterGenderType, and it shows
                // the female model and her customization system.
                session.Run("wait 1", "click CharacterSelectButton", "wait 1", "click FemaleButton", "wait 1");
                Assert.Equal(1, PlayerPrefs.GetInt("characterGenderType"));
                Assert.True(Menu.CustomizationPlayerFemale.activeInHierarchy);
                Assert.False(Menu.CustomizationPlayerMale.activeInHierarchy);
                Assert.True(Menu.CustomizationSystemFemale.activeInHierarchy);
                // The test treats the parent of the female model as the turntable. Any yaw other
                // than zero after the drag counts as a turn.
                Transform turntable = Menu.CustomizationPlayerFemale.transform.parent;
                session.Run("drag UI_Char1_Rotater 1");
                Assert.NotEqual(0f, turntable.eulerAngles.y);
                session.Run("click BackButton", "wait 1");
                Assert.True(Menu.CharacterSelectCanvas.activeInHierarchy);

                // After the restart the female model is still the one shown, so the choice was
                // kept.
                session.Restart();
                session.Run("wait 1");
                Assert.True(Menu.CustomizationPlayerFemale.activeInHierarchy);
                Assert.False(Menu.CustomizationPlayerMale.activeInHierarchy);
            }
        }

        [Fact]
        public void AHostCreatesARoomUnderTheSignedInNameSeesItselfAndStartsANewCafe()
        {
            // The signed-in name comes from this environment variable. The room name field is
            // expected to default to the name followed by "'s Room".
            System.Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Alex");
            using (Session session = new Session())
            {
                session.Run("wait 1", "click MultiPlayerButton", "wait 1", "click HostButton", "wait 1", "click NewGameButton", "wait 1");
                Assert.Equal("Alex's Room", Menu.RoomNameInputField.text);
                session.Run("click CreateRoomButton", "wait 1");
                Assert.True(Menu.MultiInsideRoomCanvas.activeInHierarchy);
                Assert.Equal("Alex's Room", Menu.ServerGameNameText.text);
                // In a newly created room, the host's own name is the only text in the player
                // list.
                Assert.Equal("Alex", GameObject.Find("PlayerListText").GetComponent<UnityEngine.UI.Text>().text);

                // Starting the game loads build index 1. The cafe is expected to open with $ 250.0
                // and with isPlayModeMultiplayer stored as 1.
                session.Run("click StartGameMenuButton", "wait 1", "click StartGameMenuButtonAllSetAndReady", "wait 3");
                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal("$ 250.0", MainSystemController.MainController._gameUIController.money.text);
                Assert.Equal(1, PlayerPrefs.GetInt("isPlayModeMultiplayer"));
            }
            // The variable is cleared so that later tests do not pick up the name.
            System.Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", null);
        }

        [Fact]
        public void EscapeClosesAPopupFirstThenPausesAndThePauseMenuContinuesReturnsAndQuits()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                UtilityController utility = MainSystemController.MainController.utilityController;
                InteractionController interaction = MainSystemController.MainController.interactionController;
                // Tab opens the inventory. The first Escape only closes that popup and leaves the
                // pause menu shut. The second Escape pauses the game.
                session.Run("press tab", "wait 1");
                Assert.True(utility.isInventoryOpen);
                session.Run("press escape", "wait 1");
                Assert.False(utility.isInventoryOpen);
                Assert.False(interaction.inGamePauseMenuOpenStatement);

                session.Run("press escape", "wait 1");
                Assert.True(interaction.inGamePauseMenuOpenStatement);
                Assert.Equal(0f, Time.timeScale);
                Transform player = GameObject.FindWithTag("Player").transform;
                Vector3 start = player.position;
                float yaw = Camera.main.transform.eulerAngles.y;
                // While paused, walking, crouching and looking must have no effect, so the
                // player's position and the camera's yaw stay exactly as recorded.
                session.Run("hold w 1", "press c", "look CafePC", "wait 1");
                Assert.Equal(start, player.position);
                Assert.Equal(yaw, Camera.main.transform.eulerAngles.y);
                // The pause menu's flag is the one the crouch reads.
                Assert.NotEqual(Status.crouching, MainSystemController.MainController._animationController._Controller.status);

                session.Run("click ContinueButton", "wait 1");
                Assert.False(interaction.inGamePauseMenuOpenStatement);
                Assert.Equal(1f, Time.timeScale);
                // Faded out, the menu takes no clicks.
                session.Run("click ContinueButton", "wait 1");
                Assert.Equal(1f, Time.timeScale);

                // QuitYes is expected to set Application.quitRequested. The test then backs out
                // with QuitNo and returns to the main menu.
                session.Run("press escape", "wait 1", "click QuitButton", "wait 1", "click QuitYesButton");
                Assert.True(Application.quitRequested);
                // Returning to the main menu loads build index 0 and must leave timeScale at 1
                // again, even though the pause menu had stopped time.
                session.Run("click QuitNoButton", "wait 1", "click MainMenuButton", "wait 1", "click ReturnYesButton", "wait 2");
                Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void SleepMovesTheClockOnKeepsCustomersAwayIsRefusedAgainWithinAMinuteAndItsToastsQueue()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                GameUIController hud = MainSystemController.MainController._gameUIController;
                // Three increases and one decrease choose 2 hours, which matches the toast "You
                // slept 2 hours".
                session.Run("press e", "wait 1", "click IncreaseHourButton", "click IncreaseHourButton", "click IncreaseHourButton",
                    "click DecreaseHourButton");
                System.TimeSpan before = System.TimeSpan.Parse(hud.timeText.text);
                session.Run("click SleepButton", "wait 0.5");
                // Half a second into the sleep, customers have stopped spawning.
                Assert.False(CustomerManager.instance.spawnActive);
                session.Run("wait 2");
                // Two hours on, plus the half hour the clock runs in the 2.5 s the sleep took.
                Assert.InRange((System.TimeSpan.Parse(hud.timeText.text) - before).TotalMinutes, 120, 170);
                Assert.Equal("You slept 2 hours", Object.FindObjectOfType<ToastUI>().toastTest.text);
                Assert.False(MainSystemController.MainController.utilityController.isSleepSavePopupOpen);

                // A second sleep within a minute of the last one is refused, and the info popup
                // with this text appears instead.
                session.Run("press e", "wait 1", "click IncreaseHourButton", "click SleepButton");
                Assert.Contains(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == "This action is not available right now.");
                // Ten seconds after the popup is closed, customer spawning is back on.
                session.Run("click CloseButton", "wait 10");
                Assert.True(CustomerManager.instance.spawnActive);

                // Out of working hours sleep has no pause between naps; a toast sent while one shows waits its turn.
                session.Run("wait 50", "press e", "click IncreaseHourButton", "click SleepButton", "wait 1.6",
                    "press e", "click IncreaseHourButton", "click IncreaseHourButton", "click SleepButton", "wait 1.4");
                // At 1.4 s into the second sleep, the first toast is still on screen. One second
                // later the queued toast has taken its place.
                ToastUI toast = Object.FindObjectOfType<ToastUI>();
                Assert.Equal("You slept 1 hours", toast.toastTest.text);
                session.Run("wait 1");
                Assert.Equal("You slept 2 hours", toast.toastTest.text);
            }
        }

        [Fact]
        public void DeveloperKeysAddMoneyAndPopularityStopTheClockUnlockAchievementsAndToggleTheUI()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                CafeController cafe = MainSystemController.MainController.cafeController;
                int popularity = cafe.popularityController.PopularityExperience;
                // Key 1 adds 10000 money, taking 250 to 10250, and key 2 adds 1000 popularity.
                // Each key also spawns its own notice prefab, found here under its "(Clone)" name.
                session.Run("wait 1", "press 1", "press 2", "wait 0.5");
                Assert.Equal("$ 10250.0", MainSystemController.MainController._gameUIController.money.text);
                Assert.Equal("$ 10000", GameObject.Find("MoneyAddNotice(Clone)").GetComponent<InfoUIObject>().infoText.text);
                Assert.Equal(popularity + 1000, cafe.popularityController.PopularityExperience);
                Assert.Equal("+1000", GameObject.Find("PopAddNotice(Clone)").GetComponent<InfoUIObject>().infoText.text);

                // The clock runs on the day's length once the tutorial is over; 4 sets it to "stopped" and back.
                session.Run("press 4");
                // A day length of 99999 counts as a stopped clock. Pressing 4 again restores the
                // normal length of 30.
                Assert.Equal(99999f, cafe.TimeSystem.dayLenght);
                session.Run("press 4");
                Assert.Equal(30f, cafe.TimeSystem.dayLenght);

                session.Run("press 5", "wait 1");
                // Key 5 must unlock every achievement in the list.
                Assert.All(MainSystemController.MainController.achievementController.achievementList, a => Assert.True(a.GetAchievementStatus()));

                Camera ui = GameObject.Find("UICamera").GetComponent<Camera>();
                // Z and X hide the UI camera and TestCanvas. GameObject.Find only returns active
                // objects, so while TestCanvas is hidden the test reaches it through Canvas with
                // Transform.Find, which also finds inactive children.
                session.Run("press z", "press x");
                Assert.False(ui.gameObject.activeSelf);
                Assert.False(GameObject.Find("Canvas").transform.Find("TestCanvas").gameObject.activeSelf);
                session.Run("press z", "press x");
                Assert.True(ui.gameObject.activeSelf);
                // TestCanvas is active again here, so GameObject.Find can locate it directly.
                Assert.True(GameObject.Find("TestCanvas").activeSelf);
            }
        }

        [Fact]
        public void ATutorialOpensOnItsEventOrFromThePauseMenuWithItsTextAndEnterOrSpaceClosesIt()
        {
            using (Session session = new Session())
            {
                // A new cafe's first quest step shows how to play.
                session.Run(Session.NewCafe);
                TutorialController tutorials = MainSystemController.MainController._gameUIController._TutorialController;
                GameObject panel = tutorials.currentTutorial.gameObject;
                Assert.Equal("how_to_play", panel.name);
                // GetComponentInChildren(false) skips inactive children, so the text read is the
                // one actually shown.
                Assert.StartsWith("Walk with W, A, S and D", panel.GetComponentInChildren<TMPro.TMP_Text>(false).text);
                session.Run("press enter", "wait 1");
                Assert.False(panel.activeSelf);
                // Enter hides the panel and also clears currentTutorial.
                Assert.Null(tutorials.currentTutorial);

                // A tutorial opened from the pause menu is expected to leave time running, with
                // timeScale at 1.
                session.Run("press escape", "wait 1", "click TutorialsButton", "wait 1", "click FillButton", "wait 1");
                panel = tutorials.currentTutorial.gameObject;
                Assert.StartsWith("Hold R to pour", panel.GetComponentInChildren<TMPro.TMP_Text>(false).text);
                Assert.Equal(1f, Time.timeScale);
                // Opened again while it shows, it stays.
                session.Run("press escape", "wait 1", "click TutorialsButton", "wait 1", "click FillButton", "wait 2");
                Assert.True(panel.activeSelf);
                // Space closes the tutorial as Enter does.
                session.Run("press space", "wait 1");
                Assert.False(panel.activeSelf);
            }
        }
    }
}
