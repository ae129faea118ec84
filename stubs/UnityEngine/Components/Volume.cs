// Stand-in for the Unity render pipeline's Volume and RenderPipelineAsset (UnityEngine.Rendering).
namespace UnityEngine.Rendering
{
    // Applies no effects; keeps how strongly it would blend in, 0..1.
    public class Volume : MonoBehaviour
    {
        public float weight = 1f;
    }

    public class RenderPipelineAsset : ScriptableObject
    {
    }
}
