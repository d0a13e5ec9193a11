/*
 * Variant that shows the signed total only while its ConditionConfig is met, and "+0" otherwise.
 * Destroyed or out-of-order modules still show the random letters, with out-of-order looked up by
 * key.
 */
using UnityEngine;

public class ModuleModificationDisplayConditional : ModuleModificationDisplay, IHasConditions
{
    [SerializeField] private ConditionConfig conditionConfig;
    public ConditionConfig ConditionConfig => conditionConfig;

    public override string GrabLocalizedString()
    {
        if (Module.ModuleDurability.IsDestroyed || Module.StatusEffectBucket.HasStatusEffect("module-outoforder"))
        {
            return _displayStringOnDestroyed;
        }
        return conditionConfig.Met() ? Module.modificationConfig.TotalModification.SignedString() : "+0";
    }
}
