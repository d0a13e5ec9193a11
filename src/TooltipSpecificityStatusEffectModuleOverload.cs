/*
 * Status effect tooltip that shows only when all of these hold: the effect is attached, the
 * tutorial allows it, and the entity carries neither the cooldown effect nor the out-of-order
 * effect. Both bucket status changes and tutorial changes refresh its visibility.
 */
using UnityEngine;

public class TooltipSpecificityStatusEffectModuleOverload : TooltipSpecificityStatusEffectModule
{
    [SerializeField] private StatusEffectConfig _statusEfffectCooldown;
    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;

    public override bool IsVisible()
    {
        // The tutorial test passes when no tutorial manager exists. && stops at the first failing
        // test, so the bucket is read only after the attachment check passes.
        return base.IsVisible() 
            && (!BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasSlopperJacksonJoined) 
            && !StatusEffectBucket.HasStatusEffect(_statusEfffectCooldown, false) 
            && !StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder, false);
    }

    public override void Start()
    {
        base.Start();
        StatusEffectBucket.statusChanged.AddListener(tooltip.RefreshVisibility);

        // The tutorial listener is added only when a manager exists, which matches the guarded
        // removal in OnDestroy.
        if(BasicManager<TutorialManager>.IsInstanceValid) 
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(tooltip.RefreshVisibility);
        }
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();
        if(StatusEffectBucket != null) StatusEffectBucket.statusChanged.RemoveListener(tooltip.RefreshVisibility);
        
        if(BasicManager<TutorialManager>.IsInstanceValid) 
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(tooltip.RefreshVisibility);
        }
    }

}
