using UnityEngine;

/// <summary>
/// Condition which checks for an ICombatant's initiative
/// </summary>
public class ConditionCombatantInitiativeValue : Condition
{
    public Basic targetReference;

    /// <summary>
    /// Equal, unequal, less or greater than
    /// </summary>
    public NumericCondition mode;

    /// <summary>
    /// The value the target has to adhere to, given <see cref="NumericCondition"/>
    /// </summary>
    public ValueObject value;

    /// <summary>
    /// The target reference object. Returns referenced ICombatant -> last reference found
    /// </summary>
    /// <param name="sequence"></param>
    /// <param name="injectedObject"></param>
    /// <returns></returns>
    protected Basic GetReference(BasicSequence sequence, Basic injectedObject)
    {
        // get target
        Basic target = null;

        // prefer injected over referenced
        if (injectedObject != null)
            target = injectedObject;
        else if (targetReference != null)
            target = targetReference;
        else
            return null;

        // find last reference that is of type ICombatant
        while (target is ICombatant == false)
        {
            // Stops on the first object that is neither an ICombatant nor a reference, so the
            // caller may receive a non-combatant.
            IObjectReference target_ref = target as IObjectReference;
            if (target_ref == null)
                break;

            target = target_ref.GetReference(sequence);
        }

        // Returns either an ICombatant or the last object found down the reference chain.
        return target;
    }

    /// <summary>
    /// Compares the target's TurnSystem.Initiative against value using mode, for example initiative
    /// 7 with biggerThan 5 yields true.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // get injected target
        Basic targetAbstract = GetReference(sequence, injectedObject);

        // target exists?
        if (targetAbstract == null)
        {
            Debug.LogError("[ConditionHPValue] No target", this);
            return false;
        }

        // convert targetAbstract into the more specific type
        int combatants_initiative_value = 0;

        // A target that does not implement ICombatant is logged and counts as not met.
        var target_combatant = targetAbstract as ICombatant;
        if (target_combatant != null)
            combatants_initiative_value = target_combatant.TurnSystem.Initiative;
        else
        {
            Debug.LogError("[ConditionHPValue] " + targetAbstract.ToString() + " is of illegal target type", this);
            return false;
        }

        // get comparison
        switch (mode)
        {
            case NumericCondition.isEqual:
                return combatants_initiative_value == value.GetValue();
            case NumericCondition.isNotEqual:
                return combatants_initiative_value != value.GetValue();
            case NumericCondition.biggerThan:
                return combatants_initiative_value > value.GetValue();
            case NumericCondition.smallerThan:
                return combatants_initiative_value < value.GetValue();
            // An unhandled mode falls through to false.
            default:
                break;
        }

        // should never be reached
        return false;
    }
}
