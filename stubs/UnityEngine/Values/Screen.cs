// Stand-in for the Unity engine's Screen and Resolution (UnityEngine).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        public override string ToString() => width + " x " + height;
    }

    // One 1920 x 1080 display; the window starts full screen at the display's size.
    public static class Screen
    {
        public static Resolution[] resolutions => new[]
        {
            Make(1280, 720), Make(1600, 900), Make(1920, 1080)
        };

        public static Resolution currentResolution => Make(1920, 1080);

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        private static Resolution Make(int w, int h)
        {
            return new Resolution { width = w, height = h };
        }
    }
}
