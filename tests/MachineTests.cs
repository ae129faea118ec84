using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MachineTests
    {
        // Typed lines: turn to an object and press E on it, or pick it up (hold R).
        static string[] Use(string name) => new[] { "look " + name, "wait 0.1", "press e", "wait 0.5" };
        static string[] Pick(string name) => new[] { "look " + name, "hold r 0.5" };

        // Power on, beans into the grinder's hopper, the bag back on the counter, the portafilter on the grinder.
        static readonly string[] GrindIntoPortafilter = new[] { "look FuseBox", "press e" }.Concat(Pick("CoffeeBag"))
            .Concat(new[] { "look GrinderHopper", "hold r 3" }).Concat(Use("Counter")).Concat(Pick("Portafilter"))
            .Concat(Use("GrinderOutputSlot")).Concat(Use("GrinderButton")).Concat(new[] { "wait 3" }).ToArray();

        static Container Find(string name) => GameObject.Find(name).GetComponent<Container>();

        static string Contents(Container c) => string.Join(", ", c.fillList.Select(f => f.GetFillInventoryItem().identifierName + " " + f.GetFillAmount().ToString("F0")));

        [Fact]
        public void AnEspressoIsMadeFromBeansThroughTheGrinderAndThePortafilter()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(GrindIntoPortafilter);
                Assert.Equal("groundcoffee_medium 20", Contents(Find(Machines.Portafilter)));

                session.Run(Pick("Portafilter"));
                session.Run(Use("EspressoInputSlot"));
                session.Run(Pick("ShortCup"));
                session.Run(Use("EspressoOutputSlot"));
                session.Run(Use("EspressoButton"));
                Assert.Equal("Working", GameObject.Find("EspressoLcd").GetComponent<TMPro.TMP_Text>().text);
                session.Run("wait 3");

                Container cup = Find(Machines.ShortCup);
                Assert.Equal("espresso 31", Contents(cup));
                Assert.InRange(cup.GetCupTemperature(), 94f, 95f);
                Assert.Equal("depleted_coffee 20", Contents(Find(Machines.Portafilter)));
                Assert.Equal("Idle", GameObject.Find("EspressoLcd").GetComponent<TMPro.TMP_Text>().text);
            }
        }
    }
}
