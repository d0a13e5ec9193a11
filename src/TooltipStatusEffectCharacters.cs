/*
 * Shows a status effect's tooltip on the status effect bar of the actor the effect is attached to,
 * and only while the effect's representation is selected. OnEnable hooks the config's
 * SelectionChanged event and the effect's AttachmentChanged event, and both re-check visibility.
 * An attachment change also re-parents the tooltip. Start does the first attach, and OnDestroy
 * unhooks both events and removes this element from the config's representations.
 */
using UnityEngine;

public class TooltipStatusEffectCharacters : UIElement, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;

    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    private StatusEffect StatusEffect => RepresentationConfig.Entity as StatusEffect;

    public override bool IsVisible()
    {
        // All four tests must pass, so a detached effect hides even while it is selected.
        return StatusEffect && StatusEffect.AttachedTo != null && RepresentationConfig && RepresentationConfig.IsSelected;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Remove-then-add on both events keeps a single subscription when the object is
        // re-enabled, because removal otherwise happens only in OnDestroy.
        RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
        RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);        
        StatusEffect.AttachmentChanged -= OnStatusEffectAttachmentChanged;
        StatusEffect.AttachmentChanged += OnStatusEffectAttachmentChanged;        
    }

    public override void Start()
    {
        base.Start();
        AttachToEntityTooltipBar(); // Attach the tooltip to the actor's tooltip bar.
    }

    private void OnStatusEffectAttachmentChanged()
    {
        RefreshVisibility();
        AttachToEntityTooltipBar();
    }

    protected void AttachToEntityTooltipBar() // Attach the tooltip to the actor's tooltip bar.
    {
        IRepresentable iRepresentable = StatusEffect.AttachedTo as IRepresentable;
        // Skipped when the effect is unattached or the entity is not representable, which leaves
        // the tooltip where it is.
        if (iRepresentable != null) 
        {
            // The entity's physical representation is read as an ActorRepresentationPhysical to
            // reach its status effect bar. The local pose is then reset because SetParent keeps
            // the world pose.
            transform.SetParent((iRepresentable.RepresentationConfig.PhysicalRepresentation() as ActorRepresentationPhysical).statusEffectsTooltipBar.transform);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RepresentationConfig?.SelectionChanged.RemoveListener(RefreshVisibility); 
        if(StatusEffect != null) StatusEffect.AttachmentChanged -= OnStatusEffectAttachmentChanged;
        // Runs after the unhooking, so the config stops listing this element once it is destroyed.
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig?.RemoveRepresentation(this);
    }
}
