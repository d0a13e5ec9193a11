/*
 * Routes input to a QueryTarget the way the confirmation controller does: navigate, submit and
 * cancel go to it, and execute also submits. A null QueryTarget ignores all input.
 */
using UnityEngine;

public class QueryTargetInputController : MonoBehaviour
{
    [Header("UI Actions")]
    [SerializeField] private InputActionVector2 _navigateInputAction;
    [SerializeField] private InputActionButton _submitInputAction;
    [SerializeField] private InputActionButton _cancelInputAction;
    
    [Header("Game Actions")]
    [SerializeField] private InputActionButton _executeInputAction;
    
    public QueryTarget QueryTarget { get; set; }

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
    /// Only a changed, non-zero direction is passed on, so a held stick moves once per change and
    /// its release is ignored.
    /// </summary>
    private void OnNavigate(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        if (QueryTarget != null && valueChanged && value != Vector2.zero)
        {
            QueryTarget.Navigate(value);
        }
    }

    private void OnSubmit(InputActionButton inputAction)
    {
        if (QueryTarget != null)
        {
            QueryTarget.Submit();
        }
    }

    /// <summary>
    /// Unlike the confirmation controller, cancel calls only Cancel.
    /// </summary>
    private void OnCancel(InputActionButton inputAction)
    {
        if (QueryTarget != null)
        {
            QueryTarget.Cancel();
        }
    }
}
