/*
 * Plays whole coffee workflows as typed lines and checks their results: grinding beans into a
 * portafilter, pulling espresso, the grinder's sizes and the knock box, hand machines worked by E
 * presses, the shaker and ice box, a cup's temperature and overlay, and machine state through a
 * save and load. Small builders return string arrays of input lines, and a workflow is those
 * arrays concatenated in the order the player would act, each handed to Session.Run. Results are
 * read from containers as "identifier amount" text, from the machines' LCD labels, and from what
 * the game printed while chosen lines ran, captured by pointing Host.Output at a StringWriter for
 * just those lines.
 */
using System.IO;
using System.Linq;
using Play;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MachineTests
    {
        // Typed lines: turn to an object and press E on it (a held item goes into it or down on it), pick
        // one up (hold R), pour what is held into it (hold R for some seconds), work a held hand machine while
        // looking at the wall (F, then E presses).
        static string[] Use(string name) => new[] { "look " + name, "wait 0.1", "press e", "wait 0.5" };
        /// <summary>
        /// Holding R for half a second picks up the object being looked at; the hands must be
        /// empty, which is why the workflows below set items down with Use before picking the next.
        /// </summary>
        static string[] Pick(string name) => new[] { "look " + name, "hold r 0.5" };
        /// <summary>
        /// Pour("GrinderHopper", 3) gives "look GrinderHopper", "wait 0.1", "hold r 3": the held
        /// item pours for as long as R is held.
        /// </summary>
        static string[] Pour(string into, float seconds) => new[] { "look " + into, "wait 0.1", "hold r " + seconds };
        /// <summary>
        /// Enumerable.Repeat yields the same two-line array twenty times and SelectMany flattens
        /// it, so after F come twenty E presses 0.35 seconds apart, about seven seconds of work;
        /// two presses reach between 10 and 20 percent in the hand frother test, and twenty finish
        /// a product.
        /// </summary>
        static string[] Work(string handMachine) => Pick(handMachine).Concat(new[] { "look Wall", "wait 0.2", "press f", "wait 0.5" })
            .Concat(Enumerable.Repeat(new[] { "press e", "wait 0.35" }, 20).SelectMany(l => l)).ToArray();

        /// <summary>
        /// Lever up; the grinder and espresso buttons refuse with the no-electricity message until
        /// this has run.
        /// </summary>
        static readonly string[] PowerOn = { "look FuseBox", "press e" };

        // Beans (one second's pour is 10) into the grinder's hopper, the bag back, the portafilter on the grinder, run it.
        static string[] GrindIntoPortafilter(float pourSeconds) => Pick(Machines.BeanBag).Concat(Pour("GrinderHopper", pourSeconds))
            .Concat(Use("EspressoCounter")).Concat(Pick(Machines.Portafilter)).Concat(Use("GrinderOutputSlot")).Concat(Use("GrinderButton"))
            .Concat(new[] { "wait 3" }).ToArray();

        /// <summary>
        /// Built once when the class is first used; the portafilter goes into the input slot and
        /// the short cup into the output slot, each picked up just before it is placed.
        /// </summary>
        static readonly string[] PortafilterAndCupOnTheEspressoMachine = Pick(Machines.Portafilter).Concat(Use("EspressoInputSlot"))
            .Concat(Pick(Machines.ShortCup)).Concat(Use("EspressoOutputSlot")).ToArray();

        static Container Find(string name) => GameObject.Find(name).GetComponent<Container>();

        /// <summary>
        /// The LCD reads "Working" while a machine runs and "Idle" once it has stopped, which the
        /// tests use to see a start or a stop.
        /// </summary>
        static string Label(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Amounts only, without decimals and without temperature: 31 units of espresso read
        /// "espresso 31"; an empty container gives an empty string.
        /// </summary>
        static string Contents(Container c) => string.Join(", ", c.fillList.Select(f => f.GetFillInventoryItem().identifierName + " " + f.GetFillAmount().ToString("F0")));

        // What the screen printed while the lines ran.
        static string Screen(Session session, params string[][] lines)
        {
            StringWriter screen = new StringWriter();
            Host.Output = screen;
            session.Run(lines.SelectMany(l => l).ToArray());
            Host.Output = TextWriter.Null;
            return screen.ToString();
        }

        [Fact]
        public void SlotsTakeTheirContainerTypeAndButtonsRunOrStopTheMachineOnlyWithPower()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // Before the lever, the first press on a machine button already refuses.
                Assert.Contains("[Info] There is no electricity.", Screen(session, Use("GrinderButton")));

                session.Run(PowerOn);
                // A cup picked up and offered to the grinder's output slot is the wrong container
                // type.
                string refused = Screen(session, Pick(Machines.ShortCup), Use("GrinderOutputSlot"));
                Assert.Contains("[Info] This item is not suitable.", refused);
                // The refused cup stays in hand.
                Assert.Equal(Machines.ShortCup, MainSystemController.MainController.pickupManager.pickedItem.name);

                // The cup goes down on the espresso counter to free the hands for the portafilter.
                session.Run(Use("EspressoCounter"));
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use("GrinderOutputSlot"));
                // The portafilter is accepted: the hands are empty after E.
                Assert.Null(MainSystemController.MainController.pickupManager.pickedItem);
                // Portafilter in place but no beans in the hopper: the grinder refuses.
                Assert.Contains("[Info] Fresh coffee beans are needed.", Screen(session, Use("GrinderButton")));

                session.Run(Pick(Machines.BeanBag));
                session.Run(Pour("GrinderHopper", 3));
                // The bag goes down on the hand machine counter before the button is pressed.
                session.Run(Use("HandMachineCounter"));
                session.Run("look GrinderButton", "wait 0.1", "press e", "wait 0.5");
                Assert.Equal("Working", Label("GrinderLcd"));
                // A second E on the running grinder's button stops it within a second.
                session.Run("press e", "wait 1");
                Assert.Equal("Idle", Label("GrinderLcd"));
                // Stopped early, the portafilter holds only part of a dose, between 3 and 10
                // units.
                Assert.InRange(Find(Machines.Portafilter).GetCupTotalAmount(), 3f, 10f);
            }
        }

        [Fact]
        public void AnEspressoIsMadeFromBeansThroughTheGrinderAndThePortafilter()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                session.Run(GrindIntoPortafilter(3));
                // Three seconds of beans give 20 units of medium grounds, the grind size the
                // grinder starts on.
                Assert.Equal("groundcoffee_medium 20", Contents(Find(Machines.Portafilter)));

                session.Run(PortafilterAndCupOnTheEspressoMachine);
                session.Run(Use("EspressoButton"));
                Assert.Equal("Working", Label("EspressoLcd"));
                session.Run("wait 3");

                Container cup = Find(Machines.ShortCup);
                // Twenty units of grounds make 31 units of espresso in the short cup, hot at 94 to
                // 95 degrees.
                Assert.Equal("espresso 31", Contents(cup));
                Assert.InRange(cup.GetCupTemperature(), 94f, 95f);
                // The grounds stay in the portafilter as 20 units of depleted coffee.
                Assert.Equal("depleted_coffee 20", Contents(Find(Machines.Portafilter)));
                Assert.Equal("Idle", Label("EspressoLcd"));
            }
        }

        [Fact]
        public void TheEspressoMachineRefusesWithoutCupsGivesBadEspressoFromTooFewGroundsAndHotWaterFromNone()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                // With nothing in the input slot the button refuses for the missing portafilter.
                Assert.Contains("[Info] There is no input cup.", Screen(session, Use("EspressoButton")));
                // 10 units of beans give 9 of grounds (the grinder drops the last sliver).
                session.Run(GrindIntoPortafilter(1));
                Assert.Equal("groundcoffee_medium 9", Contents(Find(Machines.Portafilter)));
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use("EspressoInputSlot"));
                // Portafilter in place but no cup under it: the second refusal.
                Assert.Contains("[Info] There is no output cup.", Screen(session, Use("EspressoButton")));

                // A double dose: 60 units, bad espresso under 15 units of grounds; spent grounds are refused after.
                session.Run(Pick(Machines.ShortCup));
                session.Run(Use("EspressoOutputSlot"));
                // The dose button switches to the 60-unit double dose.
                session.Run(Use("DoseButton"));
                session.Run(Use("EspressoButton"));
                session.Run("wait 4");
                // Nine units of grounds, under the 15 the existing comment names, make the whole
                // 60 bad espresso.
                Assert.Equal("bad_quality_espresso 60", Contents(Find(Machines.ShortCup)));
                // The spent grounds left in the portafilter are refused for a second shot.
                Assert.Contains("[Info] Fresh coffee beans are needed.", Screen(session, Use("EspressoButton")));

                // Knocked empty, the portafilter gives hot water.
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use(Machines.KnockBox));
                session.Run(Use("EspressoInputSlot"));
                session.Run(Use("EspressoButton"));
                session.Run("wait 4");
                // The second shot adds 60 water as a separate fill after the bad espresso, in the
                // cup's fill order.
                Assert.Equal("bad_quality_espresso 60, water 60", Contents(Find(Machines.ShortCup)));
            }
        }

        [Fact]
        public void TheGrinderGrindsAtTheChosenSizeRefusesSpentGroundsAndTheKnockBoxEmptiesThem()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                // Two presses of the size-up button.
                session.Run(Use("GrindSizeUp"));
                session.Run(Use("GrindSizeUp"));
                // The label reads "2" and the grounds come out coarse rather than medium.
                Assert.Equal("2", Label("GrindSize"));
                session.Run(GrindIntoPortafilter(3));
                Assert.Equal("groundcoffee_coarse 20", Contents(Find(Machines.Portafilter)));
                session.Run(Use("GrindSizeDown"));
                session.Run(Use("GrindSizeDown"));
                // Two presses down bring the label to "1"; the coarse grounds already in the
                // portafilter stay coarse.
                Assert.Equal("1", Label("GrindSize"));

                session.Run(PortafilterAndCupOnTheEspressoMachine);
                session.Run(Use("EspressoButton"));
                session.Run("wait 3");
                session.Run(Pick(Machines.Portafilter));
                // After the espresso, the portafilter with its spent grounds goes back on the
                // grinder.
                session.Run(Use("GrinderOutputSlot"));
                // The grinder refuses too while spent grounds sit in its output.
                Assert.Contains("[Info] Fresh coffee beans are needed.", Screen(session, Use("GrinderButton")));

                session.Run(Pick(Machines.Portafilter));
                // E on the knock box with the portafilter in hand prints the emptied message.
                Assert.Contains("[Info] It is emptied.", Screen(session, Use(Machines.KnockBox)));
                Assert.True(Find(Machines.Portafilter).IsCupEmpty());
                // The spent 20 units move into the knock box's own container.
                Assert.Equal("depleted_coffee 20", Contents(GameObject.Find(Machines.KnockBox).GetComponent<EspressoKnockBox>().container));
            }
        }

        [Fact]
        public void HandMachinesTurnTheirContentsIntoTheirProductPressByPress()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(Pick(Machines.CreamCarton));
                session.Run(Pour(Machines.WhipCreamer, 5));
                session.Run(Use("EspressoCounter"));
                // The body's local position is recorded before work, to compare after the shaking
                // ends.
                Transform body = GameObject.Find(Machines.WhipCreamer).transform.Find("Body");
                Vector3 rest = body.localPosition;
                string screen = Screen(session, Work(Machines.WhipCreamer));
                // The E prompt names the action while the machine is worked.
                Assert.Contains("[pressE_InteractInfoText] Froth", screen);
                Assert.Contains("[Info]  + Whipped Cream", screen);
                // Five seconds of cream, 50 units, become 50 units of whipped cream.
                Assert.Equal("whippedcream 50", Contents(GameObject.Find(Machines.WhipCreamer).GetComponent<BaseHandMachine>().machineContainer));
                // The shake's punch has ended with the body back where it rests.
                Assert.Equal(rest, body.localPosition);
                // Finishing the product leaves interaction mode, so the hands are free again.
                Assert.False(MainSystemController.MainController.utilityController._isInteractionModeActive);

                session.Run(Use("HandMachineCounter"));
                session.Run(Pick(Machines.MilkCarton));
                session.Run(Pour(Machines.HandFrother, 5));
                session.Run(Use("Counter"));
                session.Run(Pick(Machines.HandFrother));
                // F starts working the frother against the wall, then only two E presses.
                session.Run("look Wall", "wait 0.2", "press f", "wait 0.5", "press e", "wait 0.35", "press e", "wait 1");
                float completion = GameObject.Find(Machines.HandFrother).GetComponent<BaseHandMachine>().completionPercentage;
                // Two presses leave the work part done, between 10 and 20 percent.
                Assert.InRange(completion, 10f, 20f);
                // The overlay slider must be within one point below the machine's completion,
                // allowing it to trail slightly.
                Assert.True(MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value > completion - 1f);
                // Twenty more presses finish the foam.
                session.Run(Enumerable.Repeat(new[] { "press e", "wait 0.35" }, 20).SelectMany(l => l).ToArray());
                Assert.Equal("milkfoam 50", Contents(GameObject.Find(Machines.HandFrother).GetComponent<BaseHandMachine>().machineContainer));
            }
        }
    
        [Fact]
        public void TheShakerShakesAMatchingMixIntoItsRecipesShakeAndRefusesOtherMixesWhileTheIceBoxEmpties()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(Pick(Machines.Scoop));
                session.Run(Use(Machines.IceBox));
                // One scoop from the ice box takes 50 units of ice.
                Assert.Equal("ice 50", Contents(Find(Machines.Scoop)));
                // Six seconds of pouring put the scoop's ice into the shaker.
                session.Run(Pour(Machines.Shaker, 6));
                session.Run(Use(Machines.IceBox));
                Assert.Equal("ice 50", Contents(Find(Machines.Scoop)));
                // A second scoop again takes 50, and after it the ice box is empty.
                Assert.True(Find(Machines.IceBox).IsCupEmpty());
                // The scoop goes down on the espresso counter before the shaker is picked up.
                session.Run(Use("EspressoCounter"));

                Container shaker = GameObject.Find(Machines.Shaker).GetComponent<BaseHandMachine>().machineContainer;
                Assert.Contains("[Info]  + Shakerato", Screen(session, Work(Machines.Shaker)));
                Assert.Equal("shakerato 50", Contents(shaker));

                session.Run(Use("HandMachineCounter"));
                session.Run(Pick(Machines.MilkCarton));
                // One second of milk, 10 units, goes in on top of the shakerato.
                session.Run(Pour(Machines.Shaker, 1));
                session.Run(Use("Counter"));
                Assert.Contains("[Info] Not enough ingredients in the shaker.", Screen(session, Work(Machines.Shaker)));
                // The refused shake leaves the shaker's contents as they were, the milk after the
                // shakerato.
                Assert.Equal("shakerato 50, milk 10", Contents(shaker));
            }
        }

        [Fact]
        public void TheHandGrinderGrindsByPressesAndTheElectricFrotherFrothsByItselfInTenSeconds()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(Pick(Machines.BeanBag));
                session.Run(Pour(Machines.HandGrinder, 3));
                session.Run(Use("HandMachineCounter"));
                // Worked by presses, the hand grinder grinds medium.
                Assert.Contains("[Info]  + Medium Ground Coffee", Screen(session, Work(Machines.HandGrinder)));
                // Unlike the electric grinder, all 30 units of beans come out as 30 of grounds.
                Assert.Equal("groundcoffee_medium 30", Contents(GameObject.Find(Machines.HandGrinder).GetComponent<BaseHandMachine>().machineContainer));

                session.Run(Use("Counter"));
                session.Run(PowerOn);
                session.Run(Pick(Machines.MilkCarton));
                session.Run(Pour(Machines.ElectricFrother, 3));
                session.Run(Use("EspressoCounter"));
                Container frother = GameObject.Find(Machines.ElectricFrother).GetComponent<BaseHandMachine>().machineContainer;
                // The electric frother runs from its button after the lever, with no presses.
                session.Run(Use("FrotherButton"));
                session.Run("wait 8");
                // Eight seconds on, its 30 units are still milk.
                Assert.Equal("milk 30", Contents(frother));
                // While it runs it cannot be picked up.
                Assert.False(GameObject.Find(Machines.ElectricFrother).GetComponent<BaseHandMachine>().canPickedUp);
                session.Run("wait 3");
                // By eleven seconds all 30 units are milk foam, so the change falls between 8 and
                // 11 seconds.
                Assert.Equal("milkfoam 30", Contents(frother));
            }
        }
    
        [Fact]
        public void ACupMixesTemperaturesByAmountDriftsTowardRoomTemperatureAndShowsItsContentsAsTheyChange()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                session.Run(PortafilterAndCupOnTheEspressoMachine);
                // The portafilter is empty, so the machine gives hot water into the short cup.
                session.Run(Use("EspressoButton"));
                session.Run("wait 3");
                // Hot water from the machine, then water from the tap into the held cup.
                session.Run(Pick(Machines.ShortCup));
                Container cup = Find(Machines.ShortCup);
                // The hot water's temperature is read before the tap water goes in.
                float hot = cup.GetCupTemperature();
                session.Run(Pour("Faucet", 1));
                // One second at the faucet brings the cup to about 40 units of water.
                Assert.Equal("water 40", Contents(cup));
                // 30.7 units near 95 degrees and 9.7 at 20 mix by amount, to about 77.
                float mixed = cup.GetCupTemperature();
                // With the water near 95, (30.67 × 95 + 9.67 × 20) / 40.33 is about 77.04; half a
                // degree of tolerance either side.
                float expected = (30.67f * hot + 9.67f * 20f) / 40.33f;
                Assert.InRange(mixed, expected - 0.5f, expected + 0.5f);
                session.Run("wait 20");
                // Twenty seconds later the mix has cooled between 3.5 and 4.5 degrees.
                Assert.InRange(mixed - cup.GetCupTemperature(), 3.5f, 4.5f);

                // The held cup's overlay follows its contents as it pours into the cup on the counter.
                UIOverlayController overlay = MainSystemController.MainController._gameUIController._OverlayController;
                // The held cup's amount shows with one decimal, two spaces, a slash, the capacity
                // and " ml".
                Assert.Equal(cup.GetCupTotalAmount().ToString("F1") + "  / " + cup.cupCapacity + " ml", overlay.amountText.text);
                Assert.EndsWith("°C", overlay.temperatureText.text);
                session.Run(Pour("Cup", 1));
                // One second into the counter's cup takes the held cup from about 40 to 31 units.
                Assert.Equal("water 31", Contents(cup));
                // The overlay text has followed the smaller amount.
                Assert.Equal(cup.GetCupTotalAmount().ToString("F1") + "  / " + cup.cupCapacity + " ml", overlay.amountText.text);
            }
        }

        [Fact]
        public void MachinesWithTheirCupsAndContentsComeBackAfterSaveAndLoadAndStopWhenThePowerGoes()
        {
            using (Session session = new Session())
            {
                // The tutorial's espresso leaves its spent grounds in the portafilter and 10 beans in the grinder.
                session.Run(Session.NewCafe);
                session.PlayTheTutorial();
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use(Machines.KnockBox));
                // Past the tutorial and 25 s of play, a slot shows the dosage tutorial, once (closed with Enter).
                session.Run(Use("GrinderOutputSlot"));
                // The dosage tutorial panel opens when the portafilter goes on the grinder.
                Assert.True(GameObject.Find("espressomachinesdosage_tutorial").activeInHierarchy);
                session.Run("press enter", "wait 1");
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use("GrinderOutputSlot"));
                // Closed with Enter, it does not come back when the portafilter goes on again.
                Assert.Null(GameObject.Find("espressomachinesdosage_tutorial"));
                session.Run(Pick(Machines.BeanBag));
                // Two seconds of beans go into the hopper on top of the 10 the tutorial left.
                session.Run(Pour("GrinderHopper", 2));
                session.Run(Use("EspressoCounter"));
                session.Run(Use("GrinderButton"));
                session.Run("wait 3");
                session.Run(Pick(Machines.Portafilter));
                session.Run(Use("EspressoInputSlot"));
                // The cup comes straight from the cup holder, which has stock after the tutorial.
                session.Run("look CupHolderShort", "press e", "wait 0.5");
                session.Run(Use("EspressoOutputSlot"));
                session.Run(Use("EspressoButton"));
                session.Run("wait 3");
                // The placing ghost, hidden as the cup went into the machine, has forgotten what it touched there.
                session.Run(Pick(Machines.CreamCarton));
                session.Run(Pour(Machines.WhipCreamer, 3));
                session.Run(Use("HandMachineCounter"));
                // The save goes into slot 2, which the load below clicks.
                session.SaveAtTheBed(2);

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot2", "wait 3");
                EspressoMachine espresso = Object.FindObjectOfType<EspressoMachine>();
                // After the load, the espresso machine still holds its cup of 31 espresso and its
                // 20 spent grounds.
                Assert.Equal("espresso 31", Contents(espresso.targetCup));
                Assert.Equal("depleted_coffee 20", Contents(espresso.inputCup));
                // The loaded cup is parented to the output slot's place position, as a cup put in
                // by hand is.
                Assert.Equal(espresso.slots[1].objectPlacePosition, espresso.targetCup.transform.parent);
                // The hopper's 10 left and 20 poured, less the 20 ground, leave 10 beans after the
                // load.
                Assert.Equal("coffeebean 10", Contents(Object.FindObjectOfType<CoffeeGrinder>().inputCup));
                // The whip creamer keeps its three seconds' pour, 30 units of cream, unworked.
                Assert.Equal("cream 30", Contents(Object.FindObjectOfType<WhipCreamer>().machine.machineContainer));

                // The fuse can be switched off, which stops a running grinder, then refused.
                session.Run(Pick("Portafilter(Clone)"));
                session.Run(Use(Machines.KnockBox + "(Clone)"));
                session.Run(Use("GrinderOutputSlot"));
                // No wait after the press, so the LCD is read at once while the grinder runs.
                session.Run("look GrinderButton", "wait 0.1", "press e");
                Assert.Equal("Working", Label("GrinderLcd"));
                session.Run("look FuseBox", "press e", "wait 1");
                // The lever down stops the grinder within a second: the LCD is back at Idle.
                Assert.Equal("Idle", Label("GrinderLcd"));
                // The stopped grind leaves beans in the hopper.
                Assert.False(Object.FindObjectOfType<CoffeeGrinder>().inputCup.IsCupEmpty());
                // With the power off the grinder button refuses again.
                Assert.Contains("[Info] There is no electricity.", Screen(session, Use("GrinderButton")));
            }
        }
    }
}
