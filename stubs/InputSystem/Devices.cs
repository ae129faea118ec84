// Stand-in for the Input System's devices: InputDevice, Keyboard, Mouse, Gamepad and the InputSystem class (UnityEngine.InputSystem).
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>();

        internal InputDevice(string name) : base(name)
        {
        }

        /// <summary>
        /// Controls are created on first read and kept by name here. The Input System instead
        /// builds all of a device's controls from its layout when the device is added.
        /// </summary>
        internal T Control<T>(string name) where T : InputControl
        {
            if (!controls.TryGetValue(name, out InputControl control))
            {
                if (typeof(T) == typeof(KeyControl))
                    control = new KeyControl(name);
                else if (typeof(T) == typeof(ButtonControl))
                    control = new ButtonControl(name);
                else
                    control = new Vector2Control(name);
                controls[name] = control;
            }
            return (T)control;
        }
    }

    /// <summary>The keyboard; always present. Keys read the host's state by their names.</summary>
    public class Keyboard : InputDevice
    {
        Keyboard() : base("Keyboard")
        {
        }

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl escapeKey => Control<KeyControl>("escape");
        public KeyControl xKey => Control<KeyControl>("x");
        public KeyControl zKey => Control<KeyControl>("z");
        public KeyControl digit0Key => Control<KeyControl>("digit0");
        public KeyControl digit1Key => Control<KeyControl>("digit1");
        public KeyControl digit2Key => Control<KeyControl>("digit2");
        public KeyControl digit3Key => Control<KeyControl>("digit3");
        public KeyControl digit4Key => Control<KeyControl>("digit4");
        public KeyControl digit5Key => Control<KeyControl>("digit5");
        public KeyControl numpad1Key => Control<KeyControl>("numpad1");
        public KeyControl numpad2Key => Control<KeyControl>("numpad2");
        public KeyControl numpad3Key => Control<KeyControl>("numpad3");
        public KeyControl numpad4Key => Control<KeyControl>("numpad4");
        public KeyControl numpad5Key => Control<KeyControl>("numpad5");
    }

    /// <summary>The mouse; always present. position, delta and scroll are the host's axes of those names.</summary>
    public class Mouse : InputDevice
    {
        Mouse() : base("Mouse")
        {
        }

        public static Mouse current { get; } = new Mouse();

        public Vector2Control position => Control<Vector2Control>("position");

        public void WarpCursorPosition(Vector2 position)
        {
            InputHost.SetAxis("position", position);
        }
    }

    /// <summary>A gamepad, present only while the host says one is connected.</summary>
    public class Gamepad : InputDevice
    {
        static readonly Gamepad pad = new Gamepad();

        Gamepad() : base("Gamepad")
        {
        }

        public static Gamepad current => InputHost.GamepadConnected ? pad : null;

        public ButtonControl buttonEast => Control<ButtonControl>("buttonEast");
    }

    public static class InputSystem
    {
        /// <summary>The current device of that type, or null (a gamepad when none is connected).</summary>
        public static TDevice GetDevice<TDevice>() where TDevice : InputDevice
        {
            if (typeof(TDevice) == typeof(Keyboard))
                return Keyboard.current as TDevice;
            if (typeof(TDevice) == typeof(Mouse))
                return Mouse.current as TDevice;
            if (typeof(TDevice) == typeof(Gamepad))
                return Gamepad.current as TDevice;
            // Any device type other than these three gives null in this stub. The Input System
            // returns an added device of that type when one exists.
            return null;
        }
    }
}
