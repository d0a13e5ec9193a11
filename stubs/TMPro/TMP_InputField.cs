// Stand-in for TMPro: the text input field, which keeps its text and raises its events when the text changes or the field is selected.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [System.Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();
        [SerializeField] private SelectionEvent _onSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent _onDeselect = new SelectionEvent();

        /// A change raises onValueChanged.
        public string text
        {
            get => _text;
            // The text changes only through this setter, because the stub takes no keyboard input,
            // unlike TMP_InputField, which edits the text as the user types.
            set
            {
                value = value ?? "";
                if (value == _text)
                {
                    return;
                }
                _text = value;
                _onValueChanged.Invoke(value);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public SelectionEvent onSelect
        {
            get => _onSelect;
            set => _onSelect = value;
        }

        public SelectionEvent onDeselect
        {
            get => _onDeselect;
            set => _onDeselect = value;
        }

        internal override void OnSelectionChanged(bool selected)
        {
            (selected ? _onSelect : _onDeselect).Invoke(_text);
        }
    }
}
