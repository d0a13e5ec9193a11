/*
 * Counts the characters in a squad and compares that count with a ValueObject, using the chosen
 * NumericCondition.
 */
using System.Linq;
using UnityEngine;

public class ConditionCharacterCountInSquad : Condition
{
    public Basic targetReference;

    public NumericCondition mode;

    public ValueObject value;

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        int amount = 0;

        // The serialized reference takes priority over the injected target. The resolved object is
        // expected to be an IHasSquad.
        if (targetReference && targetReference is IObjectReference reference)
        {
            amount = (reference.GetReference(sequence) as IHasSquad).Squad.Characters().Count();
        }
        else if (target && target is IHasSquad hasSquad)
        {
            amount = hasSquad.Squad.Characters().Count();
        }
        else
        {
            Debug.LogError("[ConditionCharacterCountInSquad] No target or targetreference", this);
            return false;
        }

        // Example: with a count of 3 and a value of 2, isEqual is false, isNotEqual true,
        // biggerThan true and smallerThan false.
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
