// Stand-in for the Input System's InputActionAsset (UnityEngine.InputSystem).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The actions of a PlayerInput, found by name. The asset's bindings are the host's
    /// (InputHost.BindAction), so any name finds an action; it is made on first use.
    /// </summary>
    public class InputActionAsset : ScriptableObject
    {
        [NonSerialized]
        Dictionary<string, InputAction> actions;
        [NonSerialized]
        bool assetEnabled;

        /// <summary>Finds an action by "Name" or "Map/Name".</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (string.IsNullOrEmpty(actionNameOrId))
            {
                if (throwIfNotFound)
                    throw new ArgumentException("Cannot find action with an empty name");
                return null;
            }
            string name = actionNameOrId.Substring(actionNameOrId.LastIndexOf('/') + 1);
            string key = InputHost.Canon(name);
            if (actions == null)
                actions = new Dictionary<string, InputAction>();
            if (!actions.TryGetValue(key, out InputAction action))
            {
                actions[key] = action = new InputAction(name);
                if (assetEnabled)
                    action.Enable();
            }
            return action;
        }

        public void Enable()
        {
            assetEnabled = true;
            if (actions != null)
                foreach (InputAction action in actions.Values)
                    action.Enable();
        }

        public void Disable()
        {
            assetEnabled = false;
            if (actions != null)
                foreach (InputAction action in actions.Values)
                    action.Disable();
        }

        /// <summary>
        /// Applies saved overrides, {"bindings":[{"action":"Map/Name","path":"&lt;Keyboard&gt;/f"}, ...]}:
        /// each overridden action is bound to its override paths instead.
        /// </summary>
        public void LoadBindingOverridesFromJson(string json, bool removeExisting = true)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (!doc.RootElement.TryGetProperty("bindings", out JsonElement list))
                    return;
                var cleared = new HashSet<string>();
                foreach (JsonElement binding in list.EnumerateArray())
                {
                    if (!binding.TryGetProperty("action", out JsonElement action) || !binding.TryGetProperty("path", out JsonElement path))
                        continue;
                    string actionName = action.GetString();
                    actionName = actionName.Substring(actionName.LastIndexOf('/') + 1);
                    if (removeExisting && cleared.Add(actionName))
                        InputHost.ClearBindings(actionName);
                    if (!string.IsNullOrEmpty(path.GetString()))
                        InputHost.BindAction(actionName, path.GetString());
                }
            }
        }
    }
}
