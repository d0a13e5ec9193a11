/*
 * Shows a status effect's physical VFX on a Module only while the module has neither the
 * configured cooldown effect nor the out-of-order effect. Start ties the VFX's RefreshVisibility
 * to the module's status-change event, so visibility follows the module's effects. OnDestroy
 * releases that tie.
 */
using UnityEngine;

public class StatusEffectPhysicalVFXSpecificityModulePlasmaCombustion : StatusEffectPhysicalVFXSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCooldown;
    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
    
    public Module Module => StatusEffect.AttachedTo as Module;
    
    public override bool IsVisible()
    {
        if (Module && 
            !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown) &&
            !Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder))
        {
            return true;
        }
        
        return false;
    }
    
    public override void Start()
    {
        base.Start();
        Module.StatusEffectBucket.statusChanged.AddListener(_vfx.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        // Unity's bool check on Module also fails for a destroyed module, so no listener is
        // removed from a bucket that is gone.
        if (Module)
        {
            Module.StatusEffectBucket.statusChanged.RemoveListener(_vfx.RefreshVisibility);
        }
    }
}
