// Stand-in for UnityEngine.UI: the selectable controls (button, slider, toggle) keep their state and raise their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode
        {
            None
        }

        public Mode mode { get; set; }
    }

    /// <summary>
    /// Holds only the normal and pressed colours, while Unity's ColorBlock also has highlighted,
    /// selected and disabled colours, a colour multiplier and a fade duration.
    /// </summary>
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public Color pressedColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool _interactable = true;
        /// <summary>
        /// Starts with navigation mode None, the struct's default, whereas a Unity Selectable
        /// starts with Automatic navigation.
        /// </summary>
        [SerializeField] private Navigation _navigation;
        [SerializeField] private ColorBlock _colors = new ColorBlock() { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f) };

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public Navigation navigation
        {
            get => _navigation;
            set => _navigation = value;
        }

        public ColorBlock colors
        {
            get => _colors;
            set => _colors = value;
        }

        /// Interactable unless it or an enabled canvas group above it says otherwise.
        public virtual bool IsInteractable()
        {
            // A group's ignoreParentGroups does not end this walk, unlike Unity, where such a
            // group stops the search, so here every enabled group above can block interaction.
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return _interactable;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// The event system calls this when its selection moves onto or off this object.
        internal virtual void OnSelectionChanged(bool selected)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        /// A left click on an active, interactable button raises onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && IsInteractable())
            {
                _onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public float minValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        /// Clamped into [minValue, maxValue]; a change raises onValueChanged.
        public virtual float value
        {
            get => _value;
            set
            {
                float clamped = Mathf.Clamp(value, _minValue, _maxValue);
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }
    }

    /// <summary>
    /// A pointer click or submit does not flip it here, unlike Unity's Toggle, so only setting isOn
    /// changes its state.
    /// </summary>
    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        /// A change raises onValueChanged.
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (value == _isOn)
                {
                    return;
                }
                _isOn = value;
                _onValueChanged.Invoke(value);
            }
        }

        public ToggleEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }
    }
}
