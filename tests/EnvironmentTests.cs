using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnvironmentTests
    {
        static MainSystemController Main => MainSystemController.MainController;

        static GameUIController Hud => Main._gameUIController;

        static string[] LoadSlot1 = { "wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3" };

        [Fact]
        public void TheTutorialsGarbageLowersTheCleanlinessTwoPointsEachLoadsBackAndGoesAfterADay()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Assert.Equal("%100", Hud.cleanProgress.text);
                // The tutorial's first step drops its garbage: six for the broom, six for the bag.
                Main.questController.questTriggerMethods.TutorialStart();
                session.Run("wait 0.5");
                Assert.Equal(12, Main.cleaningController.GetDirtItems().Count);
                Assert.Equal(6, Main.cleaningController.GetDirtItems().Count(d => d.dirtType == DirtType.broom));
                Assert.Equal("%76", Hud.cleanProgress.text);

                // Without the bag in hand, E on litter only tells what to take.
                GameObject litter = Main.cleaningController.GetDirtItems().First(d => d.dirtType != DirtType.broom).gameObject;
                litter.name = "Litter";
                session.Run("look Litter", "press e", "wait 0.2");
                Assert.Equal(12, Main.cleaningController.GetDirtItems().Count);

                // The save holds the dirt; loaded, it counts again.
                session.SaveAtTheBed();
                session.Restart();
                session.Run(LoadSlot1);
                Assert.Equal(12, Main.cleaningController.GetDirtItems().Count);
                Assert.Equal("%76", Hud.cleanProgress.text);

                // Dirt two days old goes by itself.
                session.Run("wait 242");
                Assert.Empty(Main.cleaningController.GetDirtItems());
                Assert.Equal("%100", Hud.cleanProgress.text);
            }
        }

        [Fact]
        public void TheBroomSweepsItsDirtAtOnceWithTheSkillTheBagPicksUpLitterAndDropsAFullBagThatOnlyTheBinOutsideTakes()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Main.questController.questTriggerMethods.TutorialStart();
                // Guests drop more litter, so that there are seven pieces for the bag.
                while (Main.cleaningController.GetDirtItems().Count(d => d.dirtType == DirtType.garbage) < 7)
                {
                    Main.cleaningController.CreateDirt(new Vector3(-1.2f, 0f, -0.9f), Quaternion.identity, DirtType.garbage);
                }
                int litter = Main.cleaningController.GetDirtItems().Count(d => d.dirtType == DirtType.garbage);

                // The broom from the tool wheel, with the Professional 2 skill: one swing sweeps what is broom dirt (and
                // cigarettes) before the player, each piece counted once toward the Cleaner achievement (goal 10).
                int swept = Main.cleaningController.GetDirtItems().Count - litter;
                Main._animationController._playerMovement.Professional2.Unlock();
                session.Run("look GarbageSpot5", "hold w 0.3", "press space", "click BroomButton", "hold e 0.2", "wait 2");
                Assert.All(Main.cleaningController.GetDirtItems(), d => Assert.Equal(DirtType.garbage, d.dirtType));
                Assert.Equal(System.Math.Min(swept, 10), Main.achievementController.achievementList.Single(a => a.progressEventName == "clean_item").GetAchievementProgress());
                Assert.Equal(litter, Main.cleaningController.GetDirtItems().Count);
                Assert.Equal("%" + (100 - 2 * litter), Hud.cleanProgress.text);

                // The bag: E on litter takes it; the seventh piece drops a full plastic bag.
                // Space puts the broom away; again, it opens the wheel. The bag works from a step back.
                session.Run("press space", "look GarbageSpot5", "hold s 0.3", "press space", "click GarbageBagButton", "wait 1");
                for (int i = 0; i < 7; i++)
                {
                    session.Run("look Litter(Clone)", "wait 0.2", "press e", "wait 0.3");
                }
                Assert.Equal(litter - 7 + 1, Main.cleaningController.GetDirtItems().Count);
                PlasticGarbageBag bag = Object.FindObjectOfType<PlasticGarbageBag>();
                Assert.NotNull(bag);

                // The bin inside refuses it; the one outside takes it.
                session.Run("press space", "look PlasticGarbageBag(Clone)", "wait 0.2", "hold r 1", "look TrashBin", "press e", "wait 0.3");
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
                session.SaveAtTheBed();
                // The sign opened through its load-time call (as the customer tests do); the first guest comes.
                Main.cafeController.openCloseSign.Init(true);
                session.Run("wait 10");
                Customer guest = Main.customerManager.GetQueue(0).GetCustomerByQueueIndex(0);
                Assert.NotNull(guest);
                System.IO.StringWriter screen = new System.IO.StringWriter();
                Play.Host.Output = screen;
                // From beside the line, the club out: a swing while stepping up to the guest.
                session.Run("look Queue1", "hold w 1.4", "look Spot0", "press space", "click ClubButton", "wait 0.5", "look Spot0", "press e", "wait 0.3", "hold w 0.5", "wait 3");
                Play.Host.Output = System.IO.TextWriter.Null;
                Assert.True(guest.damageHandler.isDead);
                Assert.Single(Main.reviewSystem.GetReviewList());
                Assert.Contains("[PopMinusNoticeText] -20", screen.ToString());
                Assert.Contains("[Info] Popularity decreased.", screen.ToString());
                // Beating a guest is an achievement of its own.
                Assert.Contains("[infoText] Bouncer", screen.ToString());
            }
        }

        [Fact]
        public void TheLeverPowersTheMachinesTheTutorialsFuseStepAndALaterCutStopARunningOne()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                IceMaker ice = Object.FindObjectOfType<IceMaker>();
                session.Run("look FuseBox", "press e", "wait 0.5", "look IceMakerButton", "press e", "wait 0.5");
                Assert.True(Main.FuseBox.GetFuseBoxStatus());
                Assert.True(ice.isRunning);

                // The tutorial's preparation step turns the fuse off: the machine stops, the lever is down.
                Main.questController.questTriggerMethods.PreparationEndMethod();
                session.Run("wait 0.5");
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                Assert.False(ice.isRunning);
                Assert.False(ice.baseMachine.electricSwitch.isElectricEnable);

                // The lever back up brings the power back to the machine.
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.True(ice.baseMachine.electricSwitch.isElectricEnable);
                // An unpaid light bill cuts the supply, in the tutorial too: the lever drops with the devices' power;
                // paid, nothing comes back until the lever is raised.
                Main.FuseBox.ElectricityStatus(false);
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                Assert.False(ice.baseMachine.electricSwitch.isElectricEnable);
                Main.FuseBox.ElectricityStatus(true);
                session.Run("wait 0.5");
                Assert.False(ice.baseMachine.electricSwitch.isElectricEnable);
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.True(ice.baseMachine.electricSwitch.isElectricEnable);
                // During the tutorial the lever does not go down.
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.True(Main.FuseBox.GetFuseBoxStatus());

                // After it, the lever cuts the power and the running machine stops; a load keeps the lever down.
                session.SaveAtTheBed();
                ice = Object.FindObjectOfType<IceMaker>();
                session.Run("look IceMakerButton", "press e", "wait 0.5");
                Assert.True(ice.isRunning);
                session.Run("look FuseBox", "press e", "wait 0.5");
                Assert.False(ice.isRunning);
                Assert.False(Main.FuseBox.GetFuseBoxStatus());
                session.SaveAtTheBed();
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
        public void HeatersWarmFansCoolThePowerCutStopsBothAndTheFanSkillsScaleTheFansAlone()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                VentilationSystem air = Main.ventilationSystem;
                // Powered, the heater (+10) and the fan (-5) both run.
                session.Run("look FuseBox", "press e", "wait 5");
                Assert.Equal(30f, air.dynamicEnvironmentTemperature);
                // E switches the heater off: down to 20 on the HUD.
                session.Run("look Heater", "press e", "wait 8");
                Assert.Equal("20C", Hud.tempVal.text);
                // Both off: back to 25.
                session.Run("look Fan", "press e", "wait 8");
                Assert.Equal(25f, air.dynamicEnvironmentTemperature);

                // With the heater and fan on again, the skill strengthens the heater's and the fan's sums each on its own.
                session.Run("look Heater", "press e", "look Fan", "press e");
                Skill skill = Main.cafeSkillsController.cafeSkills[23];
                skill.Unlock();
                session.Run("wait 0.5");
                float scale = 2f - skill.GetSkillValue();
                Assert.Equal(-5f * scale, air.netCoolerVal, 3);
                Assert.Equal(10f * scale, air.netHeaterVal, 3);
                Assert.True(air.dynamicEnvironmentTemperature > 25f);
            }
        }
    }
}
