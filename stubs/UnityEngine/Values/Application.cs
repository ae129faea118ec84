// Stand-in for the Unity engine's Application and NetworkReachability (UnityEngine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        // A built game, not the editor.
        public static bool isEditor => false;
        public static bool isPlaying => true;

        // -1: no cap.
        public static int targetFrameRate { get; set; } = -1;

        // The network is there: the multiplayer stand-in runs offline and needs no server.
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // Environment variable GAME_PERSISTENT_DATA_PATH, else ~/.local/share/cafe-game; created on demand.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "cafe-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Set by Quit; the host ends its loop when it sees it.
        public static bool quitRequested;

        public static event Action quitting;

        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }
}
