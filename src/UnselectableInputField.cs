/*
 * Disables the referenced input action while the TMP input field has focus and re-enables it on
 * deselect. The flag records that this field did the disabling, so disabling the component
 * mid-edit re-enables the action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(TMP_InputField))]
public class UnselectableInputField : MonoBehaviour
{
    [SerializeField]
    private InputActionReference _inputActionReference;

    private TMP_InputField _inputField;

    private bool _actionDisabledByField;

    void Awake()
    {
        _inputField = GetComponent<TMP_InputField>();
    }

    private void OnEnable()
    {
        _inputField.onSelect.AddListener(OnInputFieldSelected);
        _inputField.onDeselect.AddListener(OnInputFieldDeselected);
    }

    private void OnDisable()
    {
        _inputField.onSelect.RemoveListener(OnInputFieldSelected);
        _inputField.onDeselect.RemoveListener(OnInputFieldDeselected);
        // Listeners are already removed here, so the re-enable is called directly; otherwise the
        // action would stay disabled.
        if (_actionDisabledByField)
            OnInputFieldDeselected(_inputField.text);
    }

    private void OnInputFieldSelected(string text)
    {
        _actionDisabledByField = true;
        _inputActionReference.action.Disable();
    }

    private void OnInputFieldDeselected(string text)
    {
        _actionDisabledByField = false;
        _inputActionReference.action.Enable();
    }
}
