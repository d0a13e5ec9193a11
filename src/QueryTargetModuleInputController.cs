/*
 * Lets the player pick a module for a QueryTargetModule with the controller. Setting QueryTarget
 * fills a private SelectionRuntimeSet with each possible target's selectable and preselects the
 * highest-priority one. Navigation then moves the selection by direction, and each change of
 * Selected goes to SelectionManager and into the query's MarkedTarget. Submit sets TargetedModule
 * from the selection, and pointer input drops the selection.
 */
using System.Linq;
using UnityEngine;

public class QueryTargetModuleInputController : MonoBehaviour
{
    [Header("UI Actions")]
    [SerializeField] private InputActionVector2 _navigateInputAction;
    [SerializeField] private InputActionVector2 _pointInputAction;
    [SerializeField] private InputActionButton _submitInputAction;
    [SerializeField] private InputActionButton _cancelInputAction;
    
    [Header("Game Actions")]
    [SerializeField] private InputActionButton _executeInputAction;
    
    private QueryTargetModule _queryTargetModule;
    private SelectionRuntimeSet _selectionRuntimeSet;
    /// <summary>
    /// Write-only, and it needs Awake to have created the runtime set first. Cast&lt;Module&gt;
    /// throws if any possible target is not a Module. Setting null only empties the set and the
    /// selection.
    /// </summary>
    public QueryTargetModule QueryTarget
    {
        set
        {
            _queryTargetModule = value;
            _selectionRuntimeSet.Clear();
            _selected = null;
            if (_queryTargetModule != null)
            {
                foreach (var possibility in _queryTargetModule.PossibleTargets.Cast<Module>())
                {
                    _selectionRuntimeSet.AddItem(possibility.RepresentationConfig.Selectable);
                }

                Selected = _selectionRuntimeSet.FirstOrDefaultWithHighestPriority();
            }
        }
    }

    private Selectable _selected;
    public Selectable Selected
    {
        get => _selected;
        // A null value clears MarkedTarget; otherwise the module comes from the selectable's
        // ModulePhysicalRepresentation.
        private set
        {
            _selected = value;
            SelectionManager.SelectObject(_selected, true);
            if (_queryTargetModule != null)
            {
                _queryTargetModule.MarkedTarget = _selected ? _selected.GetComponent<ModulePhysicalRepresentation>().Module : null;
            }
        }   
    }

    private void Awake()
    {
        _selectionRuntimeSet = ScriptableObject.CreateInstance<SelectionRuntimeSet>();
    }

    private void OnEnable()
    {
        _navigateInputAction.Performed += OnNavigate;
        _pointInputAction.Performed += OnPoint;
        _submitInputAction.Performed += OnSubmit;
        _cancelInputAction.Performed += OnCancel;
        _executeInputAction.Performed += OnSubmit;
    }

    private void OnDisable()
    {
        _navigateInputAction.Performed -= OnNavigate;
        _pointInputAction.Performed -= OnPoint;
        _submitInputAction.Performed -= OnSubmit;
        _cancelInputAction.Performed -= OnCancel;
        _executeInputAction.Performed -= OnSubmit;
    }

    /// <summary>
    /// The runtime set was made with ScriptableObject.CreateInstance, which Unity does not free
    /// along with the component, so it is destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(_selectionRuntimeSet);
    }

    /// <summary>
    /// With nothing selected, any change reselects the highest-priority target instead of moving. A
    /// direction with no selectable that way keeps the current one.
    /// </summary>
    private void OnNavigate(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        if (valueChanged)
        {
            if (Selected == null)
            {
                Selected = _selectionRuntimeSet.FirstOrDefaultWithHighestPriority();
            }
            else if (_selectionRuntimeSet.TryGetSelectableInDirection(_selected, value, out var selectable))
            {
                Selected = selectable;
            }
        }
    }

    /// <summary>
    /// Any pointer input drops the controller selection, so the next navigate starts again from the
    /// highest-priority target.
    /// </summary>
    private void OnPoint(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        Selected = null;
    }

    private void OnSubmit(InputActionButton inputAction)
    {
        if (_queryTargetModule != null && Selected != null)
        {
            _queryTargetModule.TargetedModule = Selected.GetComponent<ModulePhysicalRepresentation>().Module;
        }
    }

    private void OnCancel(InputActionButton inputAction)
    {
        if (_queryTargetModule != null)
        {
            _queryTargetModule.Cancel();
        }
    }
}
