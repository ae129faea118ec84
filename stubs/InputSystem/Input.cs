// Stand-in for the Unity engine's legacy Input class (UnityEngine).
using System;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    /// <summary>
    /// The legacy input API, read from the same state as the Input System (InputHost): keys by
    /// KeyCode, mouse buttons 0-2, the mouse position and the default axes.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition => InputHost.Axis("position");

        public static bool GetKey(KeyCode key) => InputHost.IsHeld(Name(key));
        public static bool GetKeyDown(KeyCode key) => InputHost.WasPressed(Name(key));

        public static bool GetMouseButton(int button) => InputHost.IsHeld(Button(button));
        public static bool GetMouseButtonDown(int button) => InputHost.WasPressed(Button(button));
        public static bool GetMouseButtonUp(int button) => InputHost.WasReleased(Button(button));

        /// <summary>No smoothing here: the same as GetAxisRaw.</summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        /// <summary>
        /// "Horizontal"/"Vertical": the "Move" axis when set, else a/d, w/s or the arrow keys;
        /// "Mouse X"/"Mouse Y": the mouse delta; "Mouse ScrollWheel": the scroll's y.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Move().x != 0f ? Move().x : Keys("d", "rightarrow") - Keys("a", "leftarrow");
                case "Vertical":
                    return Move().y != 0f ? Move().y : Keys("w", "uparrow") - Keys("s", "downarrow");
                case "Mouse X":
                    return InputHost.Axis("delta").x;
                case "Mouse Y":
                    return InputHost.Axis("delta").y;
                case "Mouse ScrollWheel":
                    return InputHost.Axis("scroll").y;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static Vector2 Move() => InputHost.Axis("move");

        static float Keys(string key, string arrow) => InputHost.IsHeld(key) || InputHost.IsHeld(arrow) ? 1f : 0f;

        static string Name(KeyCode key) => InputHost.Canon(key.ToString());

        static string Button(int button) => InputHost.Canon("mouse" + button);
    }
}
