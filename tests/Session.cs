using System;
using System.IO;
using Play;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // A fresh start of the program with its own save folder, as `dotnet run --project play` does.
    public sealed class Session : IDisposable
    {
        // The typed lines that start a new cafe from the main menu.
        public static readonly string[] NewCafe = { "wait 1", "click SinglePlayerButton", "wait 1", "click NewGameButton", "wait 1",
            "type CafeNameInputField Corner Cafe", "click StartGameButton", "wait 3" };

        readonly string m_folder = Path.Combine(Path.GetTempPath(), "cafe-tests-" + Guid.NewGuid().ToString("N"));
        // What the game logs (the engine writes it to standard error), read when the session ends.
        readonly StringWriter m_log = new StringWriter();

        public Session()
        {
            Console.SetError(m_log);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", m_folder);
            // The same guests, names and draws on every run.
            Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "1");
            Host.Boot();
        }

        // Quits and starts the program again on the same save folder.
        public void Restart()
        {
            Host.Boot();
        }

        public void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Host.Run(line);
            }
        }

        // The tutorial's steps on a new cafe, as the quest bar asks for them: the tablet, beans on the supply tab, the
        // espresso machine on the shop tab, the delivery (20 s) unpacked, the power on, an espresso made at the
        // coffee bar, the cafe opened, the first guest served on the tray; then the save at the bed ends it.
        public static readonly string[] Tutorial =
        {
            "look CafeScreen", "press e", "wait 0.5", "click SupplyTabButton", "click BuyButton", "click BasketButton", "click OrderButton",
            "wait 0.5", "click ShopTabButton", "click BuyButton", "click BasketButton", "click OrderButton", "wait 22",
            "look CargoBox(Clone)", "press e", "look MachineSpot", "wait 0.1", "press e", "wait 1",
            "look WarehousePackage(Clone)", "press e", "look WarehouseShelf1", "press e", "wait 1", "look FuseBox", "press e", "wait 1",
            "look CoffeeBag", "hold r 0.5", "look GrinderHopper", "wait 0.1", "hold r 3", "look EspressoCounter", "wait 0.1", "press e",
            "wait 0.5", "look Portafilter", "hold r 0.5", "look GrinderOutputSlot", "wait 0.1", "press e", "wait 0.5",
            "look GrinderButton", "wait 0.1", "press e", "wait 3.5", "look Portafilter", "hold r 0.5", "look EspressoInputSlot", "wait 0.1",
            "press e", "wait 0.5", "look ShortCup", "hold r 0.5", "look EspressoOutputSlot", "wait 0.1", "press e", "wait 0.5",
            "look EspressoButton", "wait 0.1", "press e", "wait 3.5", "look OpenCloseSign", "press e", "wait 20",
            "look ShortCup", "hold r 0.5", "look OrderTray", "wait 0.1", "press e", "wait 0.5", "look TriggerButton", "press e", "wait 3"
        };

        // Plays the tutorial to its end on a new cafe and saves in slot 1.
        public void PlayTheTutorial()
        {
            Run(Tutorial);
            SaveAtTheBed();
        }

        // Saves in the slot at the bed, as a player does (refused until the tutorial's last step).
        public void SaveAtTheBed(int slot = 1)
        {
            Run("look Bed", "press e", "wait 1", "click SaveButton", "wait 1", "click LoadSlot" + slot, "wait 4");
        }

        // A test fails when the game threw on its path, even where the engine only logged it.
        public void Dispose()
        {
            Directory.Delete(m_folder, true);
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
            string log = m_log.ToString();
            int thrown = log.IndexOf("[Exception]");
            Assert.True(thrown < 0, thrown < 0 ? "" : log.Substring(thrown, Math.Min(1500, log.Length - thrown)));
        }
    }
}
