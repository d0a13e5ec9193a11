/*
 * Moves a status effect's tooltip into the property layout group of the tooltip belonging to the
 * entity the effect is attached to, and follows the effect as its attachment changes. Start names
 * the object and does the first attach, and the AttachmentChanged handler refreshes visibility,
 * then re-attaches. IsVisible shows the tooltip only while the effect is attached. Subclasses
 * narrow visibility through StatusEffectBucket, which is null whenever the effect or its
 * attachment is missing.
 */
using UnityEngine;
using Codecks;

public class TooltipSpecificityStatusEffectModule : TooltipSpecificity
{
    public StatusEffect StatusEffect => RepresentedObject as StatusEffect;
    public StatusEffectBucket StatusEffectBucket => StatusEffect?.AttachedTo?.StatusEffectBucket;

    protected void OnEnable()
    {
        // Removed only in OnDestroy, so an earlier subscription is dropped first.
        StatusEffect.AttachmentChanged -= OnStatusEffectAttachmentChanged;
        StatusEffect.AttachmentChanged += OnStatusEffectAttachmentChanged; 
    }

    public override void Start()
    {
        base.Start();
        if(StatusEffect != null) name = StatusEffect.StatusEffectConfig.name + " Tooltip";
        AttachToEntityTooltip();
    }

    public override bool IsVisible()
    {
        return StatusEffect && StatusEffect.AttachedTo != null;
    }

    private void OnStatusEffectAttachmentChanged()
    {
        // Visibility is refreshed first so that a detached effect still hides, even though
        // AttachToEntityTooltip returns early in that case.
        tooltip.RefreshVisibility();
        AttachToEntityTooltip();
    }

    public void AttachToEntityTooltip()
    {
        if(StatusEffect.AttachedTo == null) return;
        TooltipSpecificityModule tooltipSpecificityModule = (StatusEffect.AttachedTo as IRepresentable).RepresentationConfig.RepresentationTooltip().specificity as TooltipSpecificityModule;
        transform.SetParent(tooltipSpecificityModule.LayoutGroupProperties.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Reorders the group after the new child joins it, so the tooltip takes its sorted place
        // instead of staying at the end of the sibling list.
        tooltipSpecificityModule.OrderProperties();
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();
        if(StatusEffect != null) StatusEffect.AttachmentChanged -= OnStatusEffectAttachmentChanged;
    }

}
