/*
 * Icon sprite on a module shown while the module is a possible target of the current target query
 * or an option in the next firing query. Visibility is refreshed on target query changes. The
 * animator's isMouseOver flag is recomputed on target query and selection changes, and is set when
 * the module is selected or is the target marked by the current query sequence.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleTargetIcon : BasicSprite, ISubordinateUI, IHasAnimator
{

    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    
    [SerializeField]
    private Animator animator;
    public Animator Animator => this.animator;

    public IRepresentable RepresentedObject => this.SuperordinateRepresentation.RepresentedObject;

    private Module Module => this.RepresentedObject as Module;

    public override bool IsVisible()
    {
       return this.Module.IsPossibleTargetOfTargetQuery() | this.Module.IsOptionInNextFiringQuery();
    }
    
    public override void Start()
    {
        base.Start(); 
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(ExchangeValuesWithAnimator);
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        this.ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // Null when the current sequence is not a QueryTarget, and null never equals this module,
        // so only a genuinely marked target counts.
        bool isQueryTargt = (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget)?.MarkedTarget == Module;
        this.Animator.SetBool("isMouseOver", isQueryTargt || Module.RepresentationConfig.IsSelected);

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The sequence queue may already be gone at teardown; the selection listener is removed
        // unconditionally.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
    }
}
