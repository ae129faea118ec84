// Stand-in for the Input System's InputAction and its callback context (UnityEngine.InputSystem).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    /// <summary>
    /// An action read by name from the shared input state: it is pressed when the host pressed the
    /// action itself or a control bound to it (InputHost.BindAction). Enabled actions raise
    /// started/performed when pressed and canceled when released.
    /// </summary>
    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();
        readonly string key;

        public InputAction(string name = null)
        {
            this.name = name ?? "";
            key = InputHost.Canon(this.name);
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            enabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled)
                return;
            // The Input System cancels an action in progress when it is disabled, but this stub
            // only sets the phase and raises no canceled event.
            enabled = false;
            phase = InputActionPhase.Disabled;
            enabledActions.Remove(this);
        }

        public bool IsPressed() => InputHost.ActionHeld(key) || InputHost.ActionAxis(key) != Vector2.zero;
        public bool WasPressedThisFrame() => InputHost.ActionPressed(key);
        public bool WasReleasedThisFrame() => InputHost.ActionReleased(key);

        /// <summary>Vector2 reads the action's axis; float its x, or 1 while pressed; bool whether pressed.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 axis = InputHost.ActionAxis(key);
            object value;
            // Reading a float from a two-axis action gives its x, and reading a bool gives
            // IsPressed, while the Input System throws for a value type the control does not
            // produce.
            if (typeof(TValue) == typeof(Vector2))
                value = axis;
            else if (typeof(TValue) == typeof(float))
                value = axis != Vector2.zero ? axis.x : (InputHost.ActionHeld(key) ? 1f : 0f);
            else if (typeof(TValue) == typeof(bool))
                value = IsPressed();
            else
                throw new InvalidOperationException("Cannot read value of type " + typeof(TValue).Name + " from action '" + name + "'");
            return (TValue)value;
        }

        internal static void Notify(string control, InputActionPhase newPhase)
        {
            foreach (InputAction action in enabledActions.ToArray())
            {
                if (!action.enabled || !InputHost.IsBoundTo(action.key, control))
                    continue;
                action.phase = newPhase;
                var context = new CallbackContext(action, newPhase);
                if (newPhase == InputActionPhase.Started)
                    action.started?.Invoke(context);
                else if (newPhase == InputActionPhase.Performed)
                    action.performed?.Invoke(context);
                else
                    action.canceled?.Invoke(context);
                if (newPhase == InputActionPhase.Canceled && action.enabled)
                    action.phase = InputActionPhase.Waiting;
            }
        }

        /// <summary>
        /// Holds only the action and phase, while the Input System's context can also read the
        /// value.
        /// </summary>
        public struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputActionPhase phase)
            {
                this.action = action;
                this.phase = phase;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
        }
    }
}
