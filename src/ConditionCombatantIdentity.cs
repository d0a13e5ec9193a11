using UnityEngine;

/// <summary>
/// Condition which checks the identity of a ICombatant
/// </summary>
public class ConditionCombatantIdentity : Condition
{
    /// <summary>
    /// Combatant reference
    /// </summary>
    public Basic targetReference;

    /// <summary>
    /// Combatant to check identity against. Should be Target referenced object
    /// </summary>
    public Basic combatantReference;

    /// <summary>
    /// Prefers the injected object over the referenced one and resolves references until an
    /// ICombatant is reached.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // create empty target object
        Basic target = null;

        // check for injected target
        // warn if there is none
        if (injectedObject == false && targetReference == false)
        {
            Debug.LogError(ToString() + ": has neither injected nor referenced target");
            return false;
        }

        // inject priority
        if (injectedObject)
            target = injectedObject;
        else if (targetReference)
        {
            target = targetReference;

            // simply dereference reference down the line
            while (target is ICombatant == false)
            {
                // A non-reference that is not an ICombatant ends the walk and is compared as is,
                // which yields false unless both sides are null.
                if (!(target is IObjectReference targetAsRef))
                    break;

                // Each step resolves one reference level in the context of the given sequence.
                target = targetAsRef.GetReference(sequence);
            }
        }

        // does the injected target exist?
        if (target == false)
        {
            sequence.LogLine("Condition Actor Identity on " + transform.parent.name + " has no target", LogType.status);
            return false;
        }

        // does the injected target implement ICombatant?
        return (combatantReference as IObjectReference).GetReference(sequence) as ICombatant == target as ICombatant;
    }
}
