/*
 * Forwards navigate, submit and cancel input to the current QueryConfirmation, and the execute
 * game action acts as a second submit. All input is ignored while QueryConfirmationAction is null.
 */
using UnityEngine;

public class QueryConfirmationInputController : MonoBehaviour
{
    [Header("UI Actions")]
    [SerializeField] private InputActionVector2 _navigateInputAction;
    [SerializeField] private InputActionButton _submitInputAction;
    [SerializeField] private InputActionButton _cancelInputAction;
    
    [Header("Game Actions")]
    [SerializeField] private InputActionButton _executeInputAction;
    
    public QueryConfirmation QueryConfirmationAction { get; set; }

    private void OnEnable()
    {
        _navigateInputAction.Performed += OnNavigate;
        _submitInputAction.Performed += OnSubmit;
        _cancelInputAction.Performed += OnCancel;
        _executeInputAction.Performed += OnSubmit;
    }

    private void OnDisable()
    {
        _navigateInputAction.Performed -= OnNavigate;
        _submitInputAction.Performed -= OnSubmit;
        _cancelInputAction.Performed -= OnCancel;
        _executeInputAction.Performed -= OnSubmit;
    }

    /// <summary>
    /// Acts only on changed, non-zero values, so a held direction navigates once and its release to
    /// zero does nothing.
    /// </summary>
    private void OnNavigate(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        if (QueryConfirmationAction != null && valueChanged && value != Vector2.zero)
        {
            QueryConfirmationAction.Navigate(value);
        }
    }

    private void OnSubmit(InputActionButton inputAction)
    {
        if (QueryConfirmationAction != null)
        {
            QueryConfirmationAction.Submit();
        }
    }

    /// <summary>
    /// Cancelling calls Abort and then Cancel on the confirmation, in that order.
    /// </summary>
    private void OnCancel(InputActionButton inputAction)
    {
        if (QueryConfirmationAction != null)
        {
            QueryConfirmationAction.Abort();
            QueryConfirmationAction.Cancel();
        }
    }
}
