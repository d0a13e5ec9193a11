// Stand-in for Unity Input System: an action that raises started/performed/canceled when the host gives it input.
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public class InputAction
    {
        private object _value;
        private bool _enabled;
        private bool _inProgress;

        public InputAction(string name = null, InputActionType type = InputActionType.Value)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; }

        public InputActionType type { get; }

        public event Action<CallbackContext> started;

        public event Action<CallbackContext> performed;

        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            _enabled = true;
        }

        /// <summary>
        /// An action in progress is canceled, and its value goes back to default.
        /// </summary>
        public void Disable()
        {
            if (!_enabled)
            {
                return;
            }
            _enabled = false;
            _value = null;
            if (_inProgress)
            {
                _inProgress = false;
                canceled?.Invoke(new CallbackContext(this));
            }
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (_value == null)
            {
                return default;
            }
            if (_value is TValue value)
            {
                return value;
            }
            throw new InvalidOperationException($"Cannot read value of type {typeof(TValue).Name} from action '{name}' holding {_value.GetType().Name}");
        }

        /// <summary>
        /// Gives the action input, as a device would (a button gives 1f when pressed and 0f when
        /// released; a stick or pointer gives a Vector2). A disabled action ignores it. PassThrough
        /// performs on every value; Value and Button start and perform when actuated, perform again
        /// when the value changes, and cancel when it returns to default.
        /// </summary>
        public void Give<TValue>(TValue value) where TValue : struct
        {
            if (!_enabled)
            {
                return;
            }
            bool actuated = !value.Equals(default(TValue));
            bool changed = !value.Equals(_value ?? default(TValue));
            _value = actuated ? value : null;
            CallbackContext context = new CallbackContext(this);
            if (type == InputActionType.PassThrough)
            {
                performed?.Invoke(context);
            }
            else if (actuated)
            {
                if (!_inProgress)
                {
                    _inProgress = true;
                    started?.Invoke(context);
                    performed?.Invoke(context);
                }
                else if (changed)
                {
                    performed?.Invoke(context);
                }
            }
            else if (_inProgress)
            {
                _inProgress = false;
                canceled?.Invoke(context);
            }
        }

        /// <summary>
        /// Passed to the action's events; it reads the action's live value.
        /// </summary>
        public readonly struct CallbackContext
        {
            public CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public InputAction action { get; }

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return action == null ? default : action.ReadValue<TValue>();
            }
        }
    }
}
