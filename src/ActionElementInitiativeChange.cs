/*
 * Sets up an initiative change step that carries changeTo. The lookups walk targetSource through
 * object references until they reach a combatant. The queued step's own target, however, comes
 * only from the injected object.
 */
using UnityEngine;

public class ActionElementInitiativeChange: ActionElementQueuedSubsequence
{
    public int changeTo;
    public Basic targetSource;

    public Basic GetReference(BasicSequence sequence)
    {
        Basic target = targetSource;
        // If the chain ends early, the result may be a non-combatant or null, so callers must
        // check it.
        while (target is not ICombatant && target is IObjectReference reference)
        {
            target = reference.GetReference(sequence);
        }

        return target;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        Basic target = targetSource;
        while (target is not ICombatant && target is IObjectReference reference)
        {
            target = reference.GetProjectedReference(instruction, sequence);
        }

        return target;
    }

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        ActionElementSequenceInitiativeChange sequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequenceInitiativeChange;
        // An injected object that is null or not a combatant leaves the target null.
        sequence.target = injectedObject as ICombatant;
        return sequence;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceInitiativeChange actionElement = gameObject.AddComponent<ActionElementSequenceInitiativeChange>();
        actionElement.Source = this;
        actionElement.initiativeChangeTo = this.changeTo;

        return actionElement;
    }

}
