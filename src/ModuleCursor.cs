/*
 * Shows a cursor sprite on a module while the module is selected, offered in the next firing
 * query, acting, querying for a target, or a possible target of a target query. The module is
 * reached through the superordinate representation's represented object. Start subscribes both
 * RefreshVisibility and ExchangeValuesWithAnimator to the sequence queue's query changes, the
 * selection change and the ability's sequencing status, so visibility and the animator flags are
 * recomputed together on each event. OnDestroy removes the same pairs.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleCursor : BasicSprite, ISubordinateUI, IHasAnimator
{

    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    /// <summary>
    /// Cast of the serialized visual, so the assigned visual must implement IRepresentation or
    /// every member that goes through RepresentedObject throws.
    /// </summary>
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    [SerializeField]
    private Animator animator;
    public Animator Animator => this.animator;

    public IRepresentable RepresentedObject => this.SuperordinateRepresentation.RepresentedObject;

    /// <summary>
    /// Null when the represented object is not a Module; every check below dereferences it, so this
    /// cursor requires a module.
    /// </summary>
    private Module Module => this.RepresentedObject as Module;

    public override bool IsVisible()
    {
        // Any one of the five conditions shows the cursor; evaluation stops at the first true one.
        return this.Module.RepresentationConfig.IsSelected || this.Module.IsOptionInNextFiringQuery() || this.IsModuleInAction() || this.Module.IsQueryingForTarget() || this.Module.IsPossibleTargetOfTargetQuery();
    }

    public bool IsModuleInAction()
    {
        // True when the physical representation's animator reports inAction, or when the ability
        // has begun acting this turn and has not finished. Example: begun true and finished false
        // gives true even with the animator flag off. The physical representation must implement
        // IHasAnimator, or the cast yields null and the access throws.
        return (this.Module.RepresentationConfig.PhysicalRepresentation() as IHasAnimator).Animator.GetBool("inAction") || (this.Module.ModuleAbility.HasBegunActingThisTurn && !this.Module.ModuleAbility.HasFinishedActingThisTurn);
    }

    public override void Start()
    {
        base.Start();
        
        // Each event source gets both handlers, so visibility and the animator parameters are
        // recomputed together.
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(ExchangeValuesWithAnimator);
        
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(ExchangeValuesWithAnimator);
        
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        
        Module.ModuleAbility.sequencingStatusChanged.AddListener(RefreshVisibility);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
        
        // Pushes initial values, because no event has fired yet at start.
        this.ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // The animator's mouse-over flag follows the config's selection state, not the pointer
        // position.
        this.Animator.SetBool("isMouseOver", this.Module.RepresentationConfig.IsSelected);
        this.Animator.SetBool("isTargetOfCurrentQuery", this.Module.IsPossibleTargetOfTargetQuery());
        this.Animator.SetBool("isQueryingForTarget", this.Module.IsQueryingForTarget());
        this.Animator.SetBool("isOptionInFiringQuery", this.Module.IsOptionInNextFiringQuery());
        this.Animator.SetBool("inAction", this.IsModuleInAction());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        // Null-conditional access lets teardown run when the representation, its config or the
        // module is already gone.
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshVisibility);
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        Module?.ModuleAbility.sequencingStatusChanged.RemoveListener(RefreshVisibility);
        Module?.ModuleAbility.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
        
        // The sequence queue's listeners are removed only while its manager instance is still
        // valid.
        if (!BasicManager<SequenceQueue>.IsInstanceValid) return;
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(ExchangeValuesWithAnimator);
                
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(ExchangeValuesWithAnimator);
    }
}
