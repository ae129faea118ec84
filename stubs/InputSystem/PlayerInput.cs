// Stand-in for the Input System's PlayerInput component (UnityEngine.InputSystem).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Holds the player's actions (enabled while the component is) and reports the control scheme
    /// the host picked; onControlsChanged fires when the host switches it.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        static readonly List<PlayerInput> enabledInputs = new List<PlayerInput>();

        [SerializeField]
        InputActionAsset m_Actions;

        public event Action<PlayerInput> onControlsChanged;

        public InputActionAsset actions
        {
            get
            {
                if (m_Actions == null)
                    m_Actions = ScriptableObject.CreateInstance<InputActionAsset>();
                return m_Actions;
            }
            set { m_Actions = value; }
        }

        public string currentControlScheme => InputHost.ControlScheme;

        void OnEnable()
        {
            enabledInputs.Add(this);
            actions.Enable();
        }

        void OnDisable()
        {
            enabledInputs.Remove(this);
            if (m_Actions != null)
                m_Actions.Disable();
        }
    }
}
