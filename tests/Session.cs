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

        public Session()
        {
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", m_folder);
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

        // Saves in the slot at the bed, as a player does; during the tutorial its chain's EnableSave step
        // (which the data's chain does not reach yet) is taken first. Saving ends the tutorial.
        public void SaveAtTheBed(int slot = 1)
        {
            MainSystemController.MainController.questController.questTriggerMethods.EnableSave();
            Run("look Bed", "press e", "wait 1", "click SaveButton", "wait 1", "click LoadSlot" + slot, "wait 4");
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }
    }
}
