using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class EnvironmentTests
    {
        static MainSystemController Main => MainSystemController.MainController;

        static GameUIController Hud => Main._gameUIController;

        static string[] LoadSlot1 = { "wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3" };

        // The tablet: a skill bought on its tab, with the developer key's money.
        static string[] BuySkill(string tab, string id) => new[] { "press digit1", "look CafeScreen", "press e", "wait 0.5", "click " + tab,
            "wait 2.5", "click BuySkill_" + id, "wait 0.5", "click CloseTabletButton", "wait 0.5" };

        // The cleanliness the HUD should show for the dirt there is: two points off for each piece.
        static string Cleanliness => "%" + (100 - 2 * Main.cleaningController.GetDirtItems().Count);

        // What the screen printed while the lines ran.
        static string Screen(Session session, params string[] lines)
        {
            StringWriter screen = new StringWriter();
            Play.Host.Output = screen;
            session.Run(lines);
            Play.Host.Output = TextWriter.Null;
            return screen.ToString();
        }

        [Fact]
        public void ANewCafesGarbageLowersTheCleanlinessTwoPointsEachLoadsBackAndGoesAfterTwoDays()
        {
            using (Session session = new Session())
            {
                // The tutorial's first step spreads its garbage: six for the broom, six for the bag.
                session.Run(Session.NewCafe);
                Assert.Equal(12, Main.cleaningController.GetDirtItems().Count);
                Assert.Equal(6, Main.cleaningController.GetDirtItems().Count(d => d.dirtType == DirtType.broom));
                Assert.Equal("%76", Hud.cleanProgress.text);

                // The save holds the dirt (and what guests dropped meanwhile); loaded, it counts again.
                session.PlayTheTutorial();
                session.Restart();
                session.Run(LoadSlot1);
                DirtItem[] loaded = Main.cleaningController.GetDirtItems().ToArray();
                Assert.True(loaded.Length >= 12);
                Assert.Equal(Cleanliness, Hud.cleanProgress.text);

                // Dirt two days old goes by itself.
                session.Run("wait 242");
                Assert.All(loaded, d => Assert.True(d == null));
                Assert.Equal(Cleanliness, Hud.cleanProgress.text);
            }
        }

        [Fact]
        public void BinsEmptyAKnockBoxTheBroomSweepsItsDirtTheBagPicksUpLitterAndItsFullBagGoesOnlyInTheBinOutside()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // The bins also take what a knock box holds: grounds ground as the tutorial does, knocked into the knock box,
                // which is emptied into the bin and stays in hand.
                EspressoKnockBox knockBox = Object.FindObjectOfType<EspressoKnockBox>();
                session.Run(new[] { "look FuseBox", "press e" }.Concat(Session.Tutorial.SkipWhile(l => l != "look CoffeeBag").Take(19)).ToArray());
                session.Run("look Portafilter", "hold r 0.5", "look KnockBox", "wait 0.1", "press e", "wait 0.5",
                    "look GrinderOutputSlot", "wait 0.1", "press e", "wait 0.5", "look KnockBox", "hold r 0.5");
                Assert.NotEmpty(knockBox.container.fillList);
                session.Run("look TrashBin", "wait 0.1", "press e", "wait 0.3");
                Assert.Empty(knockBox.container.fillList);
                Assert.Equal(knockBox, Main.pickupManager.GetPickedItem());
                session.Run("look CounterTop", "wait 0.1", "press e", "wait 0.5");
                Assert.Null(Main.pickupManager.GetPickedItem());

                // Guests drop more litter (a third of it cigarettes), so that there are seven pieces for the bag.
                while (Main.cleaningController.GetDirtItems().Count(d => d.dirtType == DirtType.garbage) < 7)
                {
                    Main.cleaningController.CreateDirt(new Vector3(-1.2f, 0f, -1.5f), Quaternion.identity, DirtType.garbage);
                }
                int dirt = Main.cleaningController.GetDirtItems().Count;

                // The broom from the tool wheel: a swing touches the broom dirt and cigarettes before the player twice, going
                // and coming back (without the skill the first touch shrinks a piece, the second sweeps it). With the
                // Professional 2 skill bought on the tablet the first sweeps it at once; each is counted once toward the Cleaner
                // achievement.
                session.Run(BuySkill("BaristaSkillsTabButton", "Professional2"));
                Assert.True(Main._animationController._playerMovement.Professional2.isUnlocked);
                session.Run("look GarbageSpot5", "hold w 0.3", "press space", "click BroomButton", "hold e 0.2", "wait 2");
                Assert.All(Main.cleaningController.GetDirtItems(), d => Assert.Equal(DirtType.garbage, d.dirtType));
                Assert.Equal(System.Math.Min(dirt - 7, 10), Main.achievementController.achievementList.Single(a => a.progressEventName == "clean_item").GetAchievementProgress());
                Assert.Equal("%86", Hud.cleanProgress.text);

                // Space puts the broom away. Without the bag in hand, E on litter only tells what to take; with it (space again
                // opens the wheel) E takes it, and the seventh piece drops a full plastic bag. The bag works from a step back.
                session.Run("press space", "look GarbageSpot5", "hold s 0.3");
                Assert.Contains("[Info] Pick up your garbage bag to clean it.", Screen(session, "look Litter(Clone)", "wait 0.2", "press e", "wait 0.2"));
                session.Run("press space", "click GarbageBagButton", "wait 1");
                for (int i = 0; i < 7; i++)
                {
                    session.Run("look Litter(Clone)", "wait 0.2", "press e", "wait 0.3");
                }
                PlasticGarbageBag bag = Assert.IsType<PlasticGarbageBag>(Assert.Single(Main.cleaningController.GetDirtItems()));
                Assert.Equal("%98", Hud.cleanProgress.text);

                // The bin inside refuses it; the one outside takes it.
                string screen = Screen(session, "press space", "look PlasticGarbageBag(Clone)", "wait 0.2", "hold r 1", "look TrashBin", "press e", "wait 0.3");
                Assert.Contains("[Info] Throw this garbage in the large trash box outside.", screen);
                Assert.Equal(bag, Main.pickupManager.GetPickedItem());
                session.Run("look OutsideTrashBin", "hold w 1", "look OutsideTrashBin", "press e", "wait 0.3");
                Assert.True(Main.pickupManager.GetPickedItem() == null);
                Assert.Empty(Main.cleaningController.GetDirtItems());
                Assert.Equal("%100", Hud.cleanProgress.text);
            }
        }

        [Fact]
        public void AClubSwingAtAGuestKnocksThemOutWithABadReviewAndLessPopularity()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                // The cafe is open: the next guest comes to the line.
                Customer guest = null;
                for (int i = 0; i < 60 && guest == null; i++)
                {
                    session.Run("wait 1");
                    guest = Main.customerManager.GetQueue(0).GetCustomerByQueueIndex(0);
                }
                Assert.NotNull(guest);
                session.Run("wait 5");
                int reviews = Main.reviewSystem.GetReviewList().Count();
                // From beside the line, the club out: a swing while stepping up to the guest (again if the guest stepped aside).
                string screen = Screen(session, "look Queue1", "hold w 1.4", "look Spot0", "press space", "click ClubButton", "wait 0.5");
                for (int i = 0; i < 3 && !guest.damageHandler.isDead; i++)
                {
                    screen += Screen(session, "look Spot0", "press e", "wait 0.3", "hold w 0.5", "wait 3");
                }
                Assert.True(guest.damageHandler.isDead);
                Assert.Equal(reviews + 1, Main.reviewSystem.GetReviewList().Count());
                Assert.Contains("[PopMinusNoticeText] -20", screen);
                Assert.Contains("[Info] Popularity decreased.", screen);
                // Beating a guest is an achievement of its own.
                Assert.Contains("[infoText] Bouncer", screen);
            }
        }

        [Fact]
        public void TheLeverPowersTheMachinesTheTutorialsPreparationTurnsItOffAndAfterTheTutorialItStopsARunningOne()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                IceMaker ice = Object.FindObjectOfType<IceMaker>();
                // The lever up starts the ice maker.
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.True(Main.FuseBox.GetFuseBoxStatus());
                Assert.True(ice.isRunning);
                // During the tutorial the lever does not go down.
                Assert.Contains("[Info] Complete the tutorial first.", Screen(session, "look FuseBox", "press e", "wait 0.5"));
                Assert.True(ice.isRunning);

                // The tutorial up to the package shelved: the preparation's end turns the fuse off and the machine stops.
                int fuseStep = Array.IndexOf(Session.Tutorial, "look FuseBox");
                session.Run(Session.Tutorial.Take(fuseStep).ToArray());
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                Assert.False(ice.isRunning);
                Assert.False(ice.baseMachine.electricSwitch.isElectricEnable);
                // Its next step, the lever up, brings the power back to the machine.
                session.Run(Session.Tutorial.Skip(fuseStep).Take(3).ToArray());
                Assert.True(ice.baseMachine.electricSwitch.isElectricEnable);
                Assert.True(ice.isRunning);

                // After the tutorial the lever cuts the power and the running machine stops; a load keeps the lever down.
                session.Run(Session.Tutorial.Skip(fuseStep + 3).ToArray());
                session.SaveAtTheBed();
                Assert.True(ice.isRunning);
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.False(ice.isRunning);
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                session.SaveAtTheBed();
                session.Restart();
                session.Run(LoadSlot1);
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                Assert.False(Object.FindObjectOfType<IceMaker>().baseMachine.electricSwitch.isElectricEnable);
            }
        }

        [Fact]
        public void TheLampCameraAndRouterNeedThePowerAndESwitchesThemAndTheMusicBoxOff()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Lamps bulb = Object.FindObjectOfType<LightningItem>().lamps[0];
                DOTweenAnimation swing = Object.FindObjectOfType<SecurityCamera>().movableCamGFX.GetComponent<DOTweenAnimation>();
                MachineButtonUse router = Object.FindObjectOfType<WifiRouter>().switchs[0];
                session.Run("wait 0.5");
                Assert.False(bulb.lampStatus);
                Assert.False(swing.tween.IsPlaying());
                Assert.False(router.switchObject.activeSelf);

                // The lever brings the power: the lamp lights, the camera swings, the switches show.
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.True(bulb.lampStatus);
                Assert.True(GameObject.Find("LampBulbLight").activeInHierarchy);
                Assert.True(swing.tween.IsPlaying());
                Assert.True(router.switchObject.activeSelf);

                // E turns each off.
                session.Run("look Lamp", "press e", "look SecurityCamera", "press e", "look MusicBox", "press e", "wait 0.5");
                Assert.False(bulb.lampStatus);
                Assert.Null(GameObject.Find("LampBulbLight"));
                Assert.False(swing.tween.IsPlaying());
                Assert.Null(GameObject.Find("Music"));
            }
        }

        [Fact]
        public void HeatersWarmFansCoolBothNeedThePowerAndTheFanSkillsScaleTheFansAlone()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                VentilationSystem air = Main.ventilationSystem;
                // Unpowered, neither runs; powered, the heater (+10) and the fan (-5) both do.
                session.Run("wait 5");
                Assert.Equal("25C", Hud.tempVal.text);
                session.Run("look FuseBox", "press e", "wait 5");
                Assert.Equal(30f, air.dynamicEnvironmentTemperature);
                // E switches the heater off: down to 20 on the HUD.
                session.Run("look Heater", "press e", "wait 8");
                Assert.Equal("20C", Hud.tempVal.text);
                // Both off: back to 25.
                session.Run("look Fan", "press e", "wait 8");
                Assert.Equal(25f, air.dynamicEnvironmentTemperature);

                // With the heater and fan on again, the skill bought on the tablet strengthens the heater's and the fan's
                // sums each on its own.
                session.Run("look Heater", "press e", "look Fan", "press e");
                session.Run(BuySkill("CafeSkillsTabButton", "Ventilation2"));
                float scale = 2f - Main.cafeSkillsController.cafeSkills[23].GetSkillValue();
                Assert.Equal(-5f * scale, air.netCoolerVal, 3);
                Assert.Equal(10f * scale, air.netHeaterVal, 3);
                Assert.True(air.dynamicEnvironmentTemperature > 25f);
            }
        }
    }
}
