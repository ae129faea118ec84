// Stand-in for the customised virtual mouse component (UnityEngine.InputSystem.UI).
namespace UnityEngine.InputSystem.UI
{
    /// <summary>
    /// A gamepad-driven cursor. Keeps its speeds and the control scheme it was told about; the
    /// virtual mouse device is not created, so virtualMouse stays null.
    /// </summary>
    public class CustomVirtualMouse : MonoBehaviour
    {
        public RectTransform cursorTransform;
        public float cursorSpeed = 400f;
        public float scrollSpeed = 45f;

        [HideInInspector]
        public string controlScheme;

        public Mouse virtualMouse { get; private set; }

        public void ControlsChanged(string scheme)
        {
            controlScheme = scheme;
        }
    }
}
