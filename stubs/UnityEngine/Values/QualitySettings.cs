// Stand-in for the Unity engine's QualitySettings (UnityEngine).
namespace UnityEngine
{
    // Holds the chosen level and settings; nothing is rendered.
    public static class QualitySettings
    {
        private static int level;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int vSyncCount { get; set; }

        public static Rendering.RenderPipelineAsset renderPipeline { get; set; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
