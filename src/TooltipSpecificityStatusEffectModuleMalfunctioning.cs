/*
 * Status effect tooltip that hides while the attached entity's bucket holds the out-of-order
 * effect, and is re-checked on each bucket status change.
 */
using UnityEngine;

public class TooltipSpecificityStatusEffectModuleMalfunctioning : TooltipSpecificityStatusEffectModule
{
    [SerializeField] private StatusEffectConfig _statusEfffectOutOfOrder;
    
    public override bool IsVisible()
    {
        // The attachment test runs first, so the bucket is read only once the effect is attached.
        return base.IsVisible() && !StatusEffectBucket.HasStatusEffect(_statusEfffectOutOfOrder, false);
    }

    public override void Start()
    {
        base.Start();
        StatusEffectBucket.statusChanged.AddListener(tooltip.RefreshVisibility);
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();
        if(StatusEffectBucket) StatusEffectBucket.statusChanged.RemoveListener(tooltip.RefreshVisibility);
    }

}
