/*
 * Compares a charge amount with a ValueObject, using a NumericCondition. The source is
 * chargeReference, followed through object references, or else the injected object. Four source
 * kinds are read: a Charge directly, a GravitonChargeConfig, anything holding a ChargeConfig, or
 * an IChargeReference asked for its charge in scope mode.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionCharge : Condition
{
    [Tooltip("Accepts IObjectReference, IChargeReference or IHasChargeConfig")]
    [FormerlySerializedAs("chargeSource")]
    public Basic chargeReference;

    public NumericCondition mode;

    public ValueObject value;

    /// <summary>
    /// Unwraps IObjectReference hops until the current object is one of the four readable kinds. It
    /// stops at any other type and returns it, so Met can report that the type is illegal.
    /// </summary>
    protected Basic GetReference(BasicSequence sequence)
    {
        var current = chargeReference;

        while (!(current is Charge) && !(current is IChargeReference) && !(current is IHasChargeConfig) && !(current is GravitonChargeConfig))
        {
            if (current is IObjectReference reference)
            {
                current = reference.GetReference(sequence);
            }
            else
            {
                break;
            }
        }

        return current;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Basic target = null;

        // The serialized reference takes priority over the injected object.
        if (chargeReference != null)
        {
            target = GetReference(sequence);
        }
        else if (injectedObject != null)
        {
            target = injectedObject;
        }

        if (!target)
        {
            Debug.LogError("[ConditionGravCharge] No charge source", this);
            return false;
        }

        int amount;

        // Order matters when an object fits more than one kind. Charge is tested first, then the
        // two config kinds, and IChargeReference last.
        if (target is Charge charge)
        {
            amount = charge.GetValue();
        }
        else if (target is GravitonChargeConfig gravchargeConfig)
        {
            amount = gravchargeConfig.CurrentChargeValue;
        }
        else if(target is IHasChargeConfig)
        {
            amount = (target as IHasChargeConfig).ChargeConfig.CurrentChargeValue;
        }
        else if (target is IChargeReference reference)
        {
            // GetCharge is called twice: once to guard against null and once to read the value.
            if (reference.GetCharge(ChargeReferralMode.scope, sequence) == null)
            {
                Debug.LogError("[ConditionGravCharge] No charge source", this);
                return false;
            }
            
            amount = reference.GetCharge(ChargeReferralMode.scope, sequence).GetValue();
        }
        else
        {
            Debug.LogError("[ConditionGravCharge] Illegal target Type", this);
            return false;
        }

        // The comparison value is checked only after the amount is read, so a missing source is
        // reported before a missing value.
        if (!value)
        {
            Debug.LogError("[ConditionGravCharge] Value not set", this);
            return false;
        }
        
        // Example: with an amount of 5 and a value of 5, isEqual is true, while isNotEqual,
        // biggerThan and smallerThan are all false.
        if (mode == NumericCondition.isEqual)
        {
            return amount == value.GetValue();
        }

        if (mode == NumericCondition.isNotEqual)
        {
            return amount != value.GetValue();
        }


        if (mode == NumericCondition.biggerThan)
        {
            return amount > value.GetValue();
        }


        // Any mode other than the four tested here yields false.
        return mode == NumericCondition.smallerThan && amount < value.GetValue();
    }
}
