using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        static MainMenuController_H Menu => Object.FindObjectOfType<MainMenuController_H>();

        [Fact]
        public void SettingsAreAppliedKeptAndRestoredAndTheFieldOfViewFollowsInTheGame()
        {
            using (Session session = new Session())
            {
                session.Run("wait 1", "click OptionsButton", "wait 1", "click GraphicsButton", "wait 1", "click ResolutionButton",
                    "click ApplyResolutionButton", "click QualityLeftButton", "click ApplyQualityButton", "set FOVSlider 95", "set FPSCapSlider 144");
                Assert.Equal("(144)", Menu.FPSCapText.text);
                Assert.Equal(144, Application.targetFrameRate);
                Assert.Equal(2, PlayerPrefs.GetInt("currentQualityIndex"));

                session.Restart();
                session.Run("wait 1");
                Assert.Equal("1280 X 720", Menu.ResolutionValue.text);
                Assert.Equal(1280, Screen.width);
                Assert.Equal(2, PlayerPrefs.GetInt("currentQualityIndex"));
                Assert.Equal("(95)", Menu.FOVSliderText.text);

                session.Run(Session.NewCafe);
                Assert.Equal(95f, Camera.main.fieldOfView, 1);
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
                session.Run("wait 1", "click CharacterSelectButton", "wait 1", "click FemaleButton", "wait 1");
                Assert.Equal(1, PlayerPrefs.GetInt("characterGenderType"));
                Assert.True(Menu.CustomizationPlayerFemale.activeInHierarchy);
                Assert.False(Menu.CustomizationPlayerMale.activeInHierarchy);
                Assert.True(Menu.CustomizationSystemFemale.activeInHierarchy);
                Transform turntable = Menu.CustomizationPlayerFemale.transform.parent;
                session.Run("drag UI_Char1_Rotater 1");
                Assert.NotEqual(0f, turntable.eulerAngles.y);
                session.Run("click BackButton", "wait 1");
                Assert.True(Menu.CharacterSelectCanvas.activeInHierarchy);

                session.Restart();
                session.Run("wait 1");
                Assert.True(Menu.CustomizationPlayerFemale.activeInHierarchy);
                Assert.False(Menu.CustomizationPlayerMale.activeInHierarchy);
            }
        }

        [Fact]
        public void AHostCreatesARoomUnderTheSignedInNameSeesItselfAndStartsANewCafe()
        {
            System.Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Alex");
            using (Session session = new Session())
            {
                session.Run("wait 1", "click MultiPlayerButton", "wait 1", "click HostButton", "wait 1", "click NewGameButton", "wait 1");
                Assert.Equal("Alex's Room", Menu.RoomNameInputField.text);
                session.Run("click CreateRoomButton", "wait 1");
                Assert.True(Menu.MultiInsideRoomCanvas.activeInHierarchy);
                Assert.Equal("Alex's Room", Menu.ServerGameNameText.text);
                Assert.Equal("Alex", GameObject.Find("PlayerListText").GetComponent<UnityEngine.UI.Text>().text);

                session.Run("click StartGameMenuButton", "wait 1", "click StartGameMenuButtonAllSetAndReady", "wait 3");
                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal("$ 250.0", MainSystemController.MainController._gameUIController.money.text);
                Assert.Equal(1, PlayerPrefs.GetInt("isPlayModeMultiplayer"));
            }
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
                session.Run("hold w 1", "press c", "look CafePC", "wait 1");
                Assert.Equal(start, player.position);
                Assert.Equal(yaw, Camera.main.transform.eulerAngles.y);
                // The pause menu's flag is the one the crouch reads.
                Assert.NotEqual(Status.crouching, MainSystemController.MainController._animationController._Controller.status);

                session.Run("click ContinueButton", "wait 1");
                Assert.False(interaction.inGamePauseMenuOpenStatement);
                Assert.Equal(1f, Time.timeScale);

                session.Run("press escape", "wait 1", "click QuitButton", "wait 1", "click QuitYesButton");
                Assert.True(Application.quitRequested);
                session.Run("click QuitNoButton", "wait 1", "click MainMenuButton", "wait 1", "click ReturnYesButton", "wait 2");
                Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal(1f, Time.timeScale);
            }
        }
    }
}
