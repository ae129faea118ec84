// Stand-in for the device state under the Input System and legacy Input: what the host presses (UnityEngine.InputSystem).
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The one input state that Keyboard, Mouse, Gamepad, PlayerInput's actions and the legacy Input
    /// read. The host presses and releases controls or actions by name and sets axes; the
    /// this-frame flags clear at the end of each frame. Names ignore case and a "&lt;Device&gt;/" prefix:
    /// keys as the Input System names them ("e", "escape", "space", "enter", "leftShift", "leftCtrl",
    /// "digit1", "numpad1"), mouse buttons ("leftButton" or "mouse0", "rightButton" or "mouse1"),
    /// gamepad buttons ("buttonEast"), axes ("position", "delta", "scroll" of the mouse, or an
    /// action such as "Look"), or action names ("Interaction", "ESC"...).
    /// </summary>
    public static class InputHost
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> released = new HashSet<string>();
        static readonly Dictionary<string, Vector2> axes = new Dictionary<string, Vector2>();
        static readonly Dictionary<string, List<string>> bindings = new Dictionary<string, List<string>>();
        static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
        {
            { "mouse0", "leftbutton" }, { "mouse1", "rightbutton" }, { "mouse2", "middlebutton" },
            { "return", "enter" }, { "esc", "escape" }, { "leftcontrol", "leftctrl" }, { "rightcontrol", "rightctrl" }
        };

        static InputHost()
        {
            Engine.FrameEnd += ClearFrame;
        }

        /// <summary>The control scheme PlayerInput reports: "Keyboard&amp;Mouse" or "Gamepad".</summary>
        public static string ControlScheme { get; private set; } = "Keyboard&Mouse";

        /// <summary>Whether Gamepad.current exists.</summary>
        public static bool GamepadConnected { get; set; }

        /// <summary>Presses a control or an action: pressed this frame, then held until released.</summary>
        public static void Press(string controlOrAction)
        {
            string key = Canon(controlOrAction);
            if (held.Add(key))
            {
                pressed.Add(key);
                InputAction.Notify(key, InputActionPhase.Started);
                InputAction.Notify(key, InputActionPhase.Performed);
            }
        }

        public static void Release(string controlOrAction)
        {
            string key = Canon(controlOrAction);
            if (held.Remove(key))
            {
                released.Add(key);
                InputAction.Notify(key, InputActionPhase.Canceled);
            }
        }

        /// <summary>Sets a two-axis value (an action such as "Look", or the mouse's "position",
        /// "delta", "scroll"). It stays until set again, like a held stick.</summary>
        public static void SetAxis(string action, Vector2 value)
        {
            string key = Canon(action);
            axes.TryGetValue(key, out Vector2 old);
            axes[key] = value;
            if (value == Vector2.zero)
            {
                if (old != Vector2.zero)
                    InputAction.Notify(key, InputActionPhase.Canceled);
                return;
            }
            if (old == Vector2.zero)
                InputAction.Notify(key, InputActionPhase.Started);
            InputAction.Notify(key, InputActionPhase.Performed);
        }

        /// <summary>Binds an action to a control (more than one control may be bound).</summary>
        public static void BindAction(string actionName, string control)
        {
            string key = Canon(actionName);
            if (!bindings.TryGetValue(key, out List<string> list))
                bindings[key] = list = new List<string>();
            if (!list.Contains(Canon(control)))
                list.Add(Canon(control));
        }

        internal static void ClearBindings(string actionName)
        {
            bindings.Remove(Canon(actionName));
        }

        /// <summary>Releases everything and zeroes the axes without raising events (bindings stay).</summary>
        public static void Reset()
        {
            held.Clear();
            axes.Clear();
            ClearFrame();
            ControlScheme = "Keyboard&Mouse";
            GamepadConnected = false;
        }

        static void ClearFrame()
        {
            pressed.Clear();
            released.Clear();
        }

        internal static string Canon(string name)
        {
            string key = (name ?? "").Trim().ToLowerInvariant();
            int slash = key.IndexOf('/');
            if (key.StartsWith("<") && slash >= 0)
                key = key.Substring(slash + 1);
            if (aliases.TryGetValue(key, out string alias))
                return alias;
            if (key.Length == 1 && char.IsDigit(key[0]))
                return "digit" + key;
            if (key.StartsWith("alpha"))
                return "digit" + key.Substring(5);
            if (key.StartsWith("keypad"))
                return "numpad" + key.Substring(6);
            return key;
        }

        internal static bool IsHeld(string key) => held.Contains(key);
        internal static bool WasPressed(string key) => pressed.Contains(key);
        internal static bool WasReleased(string key) => released.Contains(key);

        internal static Vector2 Axis(string key)
        {
            axes.TryGetValue(key, out Vector2 value);
            return value;
        }

        /// <summary>Whether the action itself or one of its bound controls is in the set.</summary>
        internal static bool ActionIn(string action, HashSet<string> set)
        {
            if (set.Contains(action))
                return true;
            if (bindings.TryGetValue(action, out List<string> list))
                foreach (string control in list)
                    if (set.Contains(control))
                        return true;
            return false;
        }

        internal static bool ActionHeld(string action) => ActionIn(action, held);
        internal static bool ActionPressed(string action) => ActionIn(action, pressed);
        internal static bool ActionReleased(string action) => ActionIn(action, released);

        internal static Vector2 ActionAxis(string action)
        {
            if (axes.TryGetValue(action, out Vector2 value))
                return value;
            if (bindings.TryGetValue(action, out List<string> list))
                foreach (string control in list)
                    if (axes.TryGetValue(control, out value))
                        return value;
            return Vector2.zero;
        }

        internal static bool IsBoundTo(string action, string control)
        {
            return action == control || (bindings.TryGetValue(action, out List<string> list) && list.Contains(control));
        }
    }
}
