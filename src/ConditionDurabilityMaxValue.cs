/*
 * Resolves a ModuleDurability from an injected object or a serialized reference, but Met only logs
 * the injected target and returns false in every case.
 */
using System;
using UnityEngine;

[Obsolete]
public class ConditionDurabilityMaxValue : Condition
{
    public Basic durabilityConfigReference;

    public NumericCondition mode;

    public ValueObject value;

    protected ModuleDurability GetDurabilityConfig(BasicSequence sequence, Basic injectedObject = null)
    {
        Basic target = null;

        // get injected target
        if (injectedObject != null)
        {
            target = injectedObject;
        } else
        {
            // get target reference
            target = durabilityConfigReference;
        }

        // Follows IObjectReference links until a ModuleDurability or IHasDurability is reached; a
        // link that is neither ends the loop with that object, and a null start ends it at once.
        while (target is ModuleDurability == false && target is IHasDurability == false)
        {
            IObjectReference target_ref = target as IObjectReference;
            if (target_ref == null)
                break;

            target = target_ref.GetReference(sequence);
        }

        var target_config = target as ModuleDurability;
        if (target_config != null)
            return target_config;
        // A holder yields its ModuleDurability; anything else logs an error and returns null.
        if (target is IHasDurability)
            return (target as IHasDurability).ModuleDurability;

        Debug.LogError("[ConditionDurabilityMaxValue] Illegal target type", this);
        return null;
    }

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        Debug.LogError("[ConditionDurabilityMaxValue] Checking durability of " + target, this);

        return false;
    }
}
