// Stand-in for the Unity engine's ScreenCapture (UnityEngine).
namespace UnityEngine
{
    public static class ScreenCapture
    {
        // Nothing is rendered, so there is no image to write: the call is accepted and does nothing.
        public static void CaptureScreenshot(string filename)
        {
        }
    }
}
