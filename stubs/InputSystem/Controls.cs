// Stand-in for the Input System's controls: InputControl, ButtonControl, KeyControl, Vector2Control (UnityEngine.InputSystem.Controls).
namespace UnityEngine.InputSystem
{
    /// <summary>A named control whose state lives in InputHost.</summary>
    public class InputControl
    {
        internal readonly string key;

        internal InputControl(string name)
        {
            this.name = name;
            key = InputHost.Canon(name);
        }

        public string name { get; }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        internal ButtonControl(string name) : base(name)
        {
        }

        /// <summary>
        /// Only the this-frame press is given here, while the Input System's ButtonControl also has
        /// isPressed and wasReleasedThisFrame.
        /// </summary>
        public bool wasPressedThisFrame => InputHost.WasPressed(key);
    }

    public class KeyControl : ButtonControl
    {
        internal KeyControl(string name) : base(name)
        {
        }
    }

    public class Vector2Control : InputControl
    {
        internal Vector2Control(string name) : base(name)
        {
        }

        public Vector2 ReadValue() => InputHost.Axis(key);
    }
}
