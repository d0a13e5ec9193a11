// Stand-in for Unity Input System: named maps of actions in an asset, enabled and disabled together.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        private readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public string name { get; }

        /// <summary>
        /// Duplicate names are accepted here, and FindAction then returns the first one; Unity's
        /// AddAction throws on a duplicate name.
        /// </summary>
        public InputAction AddAction(string name, InputActionType type = InputActionType.Value)
        {
            InputAction action = new InputAction(name, type);
            _actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            // Matches names only, ignoring case; Unity also finds an action by its ID.
            InputAction action = _actions.Find(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
            {
                throw new ArgumentException($"No action '{actionName}' in map '{name}'", nameof(actionName));
            }
            return action;
        }

        public void Enable()
        {
            _actions.ForEach(a => a.Enable());
        }

        public void Disable()
        {
            _actions.ForEach(a => a.Disable());
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> _actionMaps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            InputActionMap map = new InputActionMap(name);
            _actionMaps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            InputActionMap map = _actionMaps.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
            {
                throw new ArgumentException($"No action map '{nameOrId}' in asset '{name}'", nameof(nameOrId));
            }
            return map;
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            InputActionReference reference = CreateInstance<InputActionReference>();
            reference.action = action;
            return reference;
        }
    }
}
