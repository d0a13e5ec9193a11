/*
 * Places a status effect's tooltip inside the tooltip of the entity the effect is attached to, in
 * the top, middle or bottom layout group chosen by layoutGroupPosition. OnEnable hooks the
 * effect's AttachmentChanged event, Start names the object and does the first attach, and each
 * later attachment change re-runs the attach until OnDestroy unhooks it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Codecks;
using DG.Tweening;

public class TooltipSpecificityStatusEffectJacks : TooltipSpecificity
{
    public TooltipStatusLayoutGroupPosition layoutGroupPosition;

    /// <summary>
    /// Null when the represented object is not a StatusEffect.
    /// </summary>
    private StatusEffect StatusEffect => RepresentedObject as StatusEffect;

    protected void OnEnable()
    {
        // Removing before adding keeps one subscription when the component is enabled more than
        // once, since the handler is otherwise removed only in OnDestroy.
        StatusEffect.AttachmentChanged -= AttachToEntityTooltip;
        StatusEffect.AttachmentChanged += AttachToEntityTooltip;
    }

    public override void Start()
    {
        base.Start();
        name = StatusEffect.StatusEffectConfig.name + " Tooltip";
        AttachToEntityTooltip(); // Attach the tooltip to the actor's tooltip bar.
    }

     public void AttachToEntityTooltip() // Attach the tooltip to the actor's tooltip bar.
    {
        if(StatusEffect.AttachedTo == null) return;
        IRepresentable iRepresentable = StatusEffect.AttachedTo as IRepresentable;
        LayoutGroup layoutGroup = null;
        // The entity's own tooltip is read as a TooltipSpecificityJack, which holds the three
        // layout groups.
        var jackTooltip = iRepresentable.RepresentationConfig.RepresentationTooltip().specificity as TooltipSpecificityJack; 
        
        if(layoutGroupPosition == TooltipStatusLayoutGroupPosition.top) 
            layoutGroup = jackTooltip.layoutGroupTop;
        else if(layoutGroupPosition == TooltipStatusLayoutGroupPosition.middle) 
            layoutGroup = jackTooltip.layoutGroupMiddle;
        else if(layoutGroupPosition == TooltipStatusLayoutGroupPosition.bottom) 
            layoutGroup = jackTooltip.layoutGroupBottom;
        
        transform.SetParent(layoutGroup.transform);
        // SetParent keeps the world pose, so the local values are reset to place the tooltip at
        // the group's origin with the group's scale.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if(StatusEffect != null) StatusEffect.AttachmentChanged -= AttachToEntityTooltip;
    }
}
