/*
 * Status effect tooltip that hides once the entity's bucket holds the crust effect, and is
 * re-checked on every bucket status change.
 */
using UnityEngine;

public class TooltipSpecificityStatusEffectModuleSelfEncrusting : TooltipSpecificityStatusEffectModule
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    
    public override bool IsVisible()
    {
        // Attachment is checked first, so the bucket lookup runs only for an attached effect.
        return base.IsVisible() && !StatusEffectBucket.HasStatusEffect(_statusEffectCrust, false);
    }

    public override void Start()
    {
        base.Start();
        StatusEffectBucket.statusChanged.AddListener(tooltip.RefreshVisibility);
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();
        if(StatusEffectBucket != null) StatusEffectBucket.statusChanged.RemoveListener(tooltip.RefreshVisibility);
    }
}
