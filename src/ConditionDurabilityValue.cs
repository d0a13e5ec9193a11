/*
 * Resolves a ModuleDurability from an injected object, which takes priority, or else from
 * durabilityConfigReference; Met uses it only to log the config's Code and then returns false.
 */
using System;
using UnityEngine;

[Obsolete]
public class ConditionDurabilityValue : Condition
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
        }
        else
        {
            // get target reference
            target = durabilityConfigReference;
        }

        // Each pass dereferences one IObjectReference link; the loop stops at a ModuleDurability,
        // at an IHasDurability holder, or at an object that is not a reference.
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
        // An IHasDurability holder yields its own ModuleDurability; any other result, including
        // null, logs an error and returns null.
        if (target is IHasDurability)
            return (target as IHasDurability).ModuleDurability;

        Debug.LogError("[ConditionDurabilityValue] Illegal reference type", this);
        return null;
    }

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // get the config we're supposed to fetch the current durability from
        Debug.LogError("[ConditionDurabilityValue] Checking durability of " + GetDurabilityConfig(sequence, target).Code, this);

        return false;
    }
}
