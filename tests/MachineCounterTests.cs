/*
 * Drives a fresh cafe through typed input lines (look, press, hold, wait) and checks the counter's
 * containers and machines: the cup holder, the syrup bottle, power-gated buttons, the milk wand,
 * ice maker, blender, drip machine, dripper, kettle and stove. Each test opens its own Session and
 * runs Session.NewCafe first; the tests that need a running machine then play PowerOn. Results are
 * read back from the game's state: what the player holds, a named object's fills as text, and
 * whether an info message is on screen.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MachineCounterTests
    {
        /// <summary>
        /// A property rather than a stored field, so each read goes through the current
        /// MainController and follows whichever one the running session has.
        /// </summary>
        static PickupManager Hands => MainSystemController.MainController.pickupManager;

        /// <summary>
        /// Lever up at the fuse box; the half-second wait after the press comes before the next
        /// line touches a machine.
        /// </summary>
        static readonly string[] PowerOn = { "look FuseBox", "wait 0.2", "press e", "wait 0.5" };

        /// <summary>
        /// GameObject.Find returns null when no active object has the name, so a missing or
        /// inactive object fails here with a NullReferenceException rather than an assertion.
        /// </summary>
        static Container Find(string name) => GameObject.Find(name).GetComponent<Container>();

        /// <summary>
        /// Each fill becomes identifier, rounded amount and rounded temperature, joined by ", ":
        /// 200 units of milk at 5 degrees reads "milk 200 at 5", and an empty container gives an
        /// empty string.
        /// </summary>
        static string Contents(Container c) => string.Join(", ", c.fillList.ConvertAll(f => f.GetFillInventoryItem().identifierName + " " + Mathf.Round(f.GetFillAmount()) + " at " + Mathf.Round(f.GetFillTemperature())));

        /// <summary>
        /// Matches the exact text on any active InfoUIObject, so a message counts only while its
        /// object is still shown; checks therefore come shortly after the press that raised it.
        /// </summary>
        static bool Shown(string info) => System.Array.Exists(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == info);

        [Fact]
        public void AnEmptyCupHolderRefusesACup()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look CupHolderShort", "press e", "wait 0.5");
                Assert.True(Shown("Not enough stock."));
                // The refusal hands nothing over: the hands stay empty after the message.
                Assert.Null(Hands.GetPickedItem());
            }
        }

        [Fact]
        public void ASyrupBottleAddsADoseOfTenAPress()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // With the cup in hand, two E presses on the bottle add two doses of ten: 20 in
                // the cup, and the bottle's 480 shows that 20 left it (500 before).
                session.Run("look Cup", "hold r 0.5", "look SyrupBottle", "wait 0.2", "press e", "wait 0.2", "press e", "wait 0.2");
                Container cup = Hands.GetPickedItem().GetComponent<Container>();
                Assert.Equal(20f, cup.GetCupTotalAmount(), 3);
                Assert.Equal(480f, GameObject.Find("SyrupBottle").GetComponent<Container>().GetCupTotalAmount(), 3);
            }
        }

        [Fact]
        public void WithoutPowerTheMachinesRefuseToRun()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // Each button is tried in turn on the unpowered counter.
                foreach (string button in new[] { "MilkWandButton", "DripButton", "BlenderButton" })
                {
                    session.Run("look " + button, "wait 0.2", "press e", "wait 0.2");
                    // The button's name is the assertion's message, so a failure says which one
                    // did not refuse.
                    Assert.True(Shown("There is no electricity."), button);
                    // No MachineFunction anywhere may have started, not only the one whose button
                    // was pressed.
                    Assert.DoesNotContain(Object.FindObjectsOfType<MachineFunction>(), f => f.isRunning);
                    // Six seconds pass before the next button, separating one refusal's message
                    // from the next check of Shown.
                    session.Run("wait 6");
                }
            }
        }

        [Fact]
        public void TheMilkWandSteamsTheJugsMilkAt95AfterTenSeconds()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                // The wand takes no kettle (a machine, not a container), by E or by F.
                session.Run("look Kettle_lvl1", "hold r+leftShift 0.5", "look MilkWandSlot", "wait 0.1", "press e", "wait 0.2", "press f", "wait 0.5");
                // Neither E nor F placed it, so the kettle is still in hand.
                Assert.Equal("Kettle_lvl1", Hands.GetPickedItem().name);
                // The kettle goes down on the counter to free the hands for the jug.
                session.Run("look CounterTop", "wait 0.1", "press e", "wait 0.5");
                Container jug = Find("MilkJug");
                session.Run("look MilkJug", "hold r 0.5", "look MilkWandSlot", "wait 0.1", "press e", "wait 0.5", "look MilkWandButton", "wait 0.2", "press e", "wait 9");
                // Nine seconds after the button the milk is still cold and unchanged.
                Assert.Equal("milk 200 at 5", Contents(jug));
                session.Run("wait 1.5");
                // Another second and a half turns all 200 into steamed milk at 95, so the change
                // falls between 9 and 10.5 seconds after the press.
                Assert.Equal("steamedmilk 200 at 95", Contents(jug));

            }
        }

        [Fact]
        public void WithPowerTheIceMakerFillsItsBinAtMinus20AndTheScoopTakesIceIntoACup()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                // The power coming on starts the ice maker by itself.
                session.Run(PowerOn);
                // No refusal shows, since the power came on before the machine started.
                Assert.False(Shown("There is no electricity."));
                session.Run("wait 1.5");
                Container bin = Find("IceBin");
                // Only the kind and the temperature are checked; the bin's amount is left open.
                Assert.StartsWith("ice ", Contents(bin));
                Assert.EndsWith(" at -20", Contents(bin));
                session.Run("look IceScoop", "hold r 0.5", "look IceBin", "wait 0.2", "press e", "wait 0.5");
                // One scoop from the bin takes 50 units at the bin's -20.
                Assert.Equal("ice 50 at -20", Contents(Hands.GetPickedItem().GetComponent<Container>()));
                session.Run("look Cup", "wait 0.2", "hold r 6");
                // Six seconds of pouring moves the whole scoop into the cup; its temperature there
                // is left unchecked.
                Assert.StartsWith("ice 50 at ", Contents(Find("Cup")));
            }
        }

        [Fact]
        public void TheBlenderRefusesWithoutAJugAndWithAnEmptyOne()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                session.Run("look BlenderButton", "wait 0.2", "press e", "wait 0.5");
                // With nothing in the slot the button refuses for the missing cup.
                Assert.True(Shown("There is no output cup."));
                session.Run("look BlenderJug", "hold r 0.5", "look BlenderSlot", "wait 0.2", "press e", "wait 0.5", "look BlenderButton", "wait 0.2", "press e", "wait 0.5");
                // A jug in the slot but empty gets the second refusal.
                Assert.True(Shown("The cup is empty."));
                // Neither refusal started the blender.
                Assert.False(Object.FindObjectOfType<BlenderFunction>().isRunning);
            }
        }

        [Fact]
        public void FromTheStartTheDripMachineBrewsSixteenTimesTheGroundsIntoTheCupUnderItAFilterCoffeeAsItsRecipe()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                // The cup goes under the drip machine first, so the brew has somewhere to go.
                session.Run("look Cup", "hold r 0.5", "look DripOutputSlot", "wait 0.2", "press e", "wait 0.5");
                session.Run("look GroundCoffeeBag", "hold r 0.5", "look DripBasket", "wait 0.2", "hold r 2");
                // Two seconds of pouring leave some amount of grounds; it is read back rather than
                // assumed.
                float grounds = Find("DripBasket").GetCupTotalAmount();
                session.Run("look DripButton", "wait 0.2", "press e", "wait 12");
                Container cup = Find("Cup");
                // Rounded the same way Contents rounds, so with 10 in the basket the cup starts
                // "coffee_filtercoffee 160 at ".
                Assert.StartsWith("coffee_filtercoffee " + Mathf.Round(grounds * 16f) + " at ", Contents(cup));
                // A full basket brews the tall cup's filter coffee as the recipe has it.
                (CoffeeRecipe recipe, float score) = MainSystemController.MainController.cafeController.CalculateContainerRecipe(cup);
                // The null-conditional keeps a missing recipe from throwing: it reads as a blank
                // key and fails the comparison with the score shown.
                Assert.Equal("coffee_filtercoffee 100", recipe?.recipeKey + " " + score);
                // Brewed at 90, it drifts toward the room in the cup (the cups are temperature sensitive, play/Machines.cs).
                Assert.InRange(cup.fillList[0].GetFillTemperature(), 89f, 90f);
                // The brew uses the grounds up; an empty basket brews nothing, fresh grounds brew again (the cup fills to its brim).
                Assert.Empty(Find("DripBasket").fillList);
                session.Run("look DripButton", "wait 0.2", "press e", "wait 0.5");
                // The emptied basket refuses with the same message as a grinder without beans.
                Assert.True(Shown("Fresh coffee beans are needed."));
                session.Run("look DripBasket", "wait 0.2", "hold r 2", "look DripButton", "wait 0.2", "press e", "wait 12");
                Assert.InRange(cup.GetCupTotalAmount(), 249f, 250f);
            }
        }

        [Fact]
        public void TheDripperTakesOneFilterFromTheHand()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look CoffeeFilter", "hold r 0.5", "look Dripper", "wait 0.2", "press e", "wait 0.5");
                // Pressing E with the filter in hand leaves the hands empty.
                Assert.Null(Hands.GetPickedItem());
                // The filter is now a child of the dripper's transform, which is how it sits in
                // it.
                Assert.Same(GameObject.Find("Dripper").transform, GameObject.Find("CoffeeFilter").transform.parent);
            }
        }

        [Fact]
        public void TheKettleHeatsItsWaterTo100AndStopsTheStoveGoesOnAndBoilsItsJugDown()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(PowerOn);
                // The kettle's water lives in the hand machine's own machineContainer, not in a
                // Container on the kettle's object.
                Container water = GameObject.Find("Kettle_lvl1").GetComponent<BaseHandMachine>().machineContainer;
                session.Run("look KettleButton", "wait 0.2", "press e", "wait 8");
                // Eight seconds in, the water is warming but not yet boiling.
                Assert.InRange(water.GetCupTemperature(), 50f, 99f);
                session.Run("wait 10");
                // Ten more seconds and it holds at 100, half a degree of tolerance allowed.
                Assert.InRange(water.GetCupTemperature(), 100f, 100.5f);
                // Reaching the boil stopped the kettle by itself, with no second press.
                Assert.False(Object.FindObjectOfType<Kettle>().isRunning);

                Container jug = Find("MilkJug");
                session.Run("look MilkJug", "hold r 0.5", "look StovePlate", "wait 0.2", "press e", "wait 0.5", "look StoveKnob", "wait 0.2", "press e", "wait 25");
                // Twenty-five seconds on the stove bring the jug to the boil.
                Assert.True(jug.GetCupTemperature() >= 100f);
                // Between 190 and 199.9 remain of the jug's 200 units of milk, so the boil took
                // some away.
                Assert.InRange(jug.GetCupTotalAmount(), 190f, 199.9f);
            }
        }
    }
}
