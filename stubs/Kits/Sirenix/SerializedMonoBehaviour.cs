// Stand-in for the inspector kit's SerializedMonoBehaviour (Sirenix.OdinInspector).
namespace Sirenix.OdinInspector
{
    /// <summary>
    /// A MonoBehaviour whose extra fields (dictionaries...) the kit serializes; here it is a plain
    /// MonoBehaviour.
    /// </summary>
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
