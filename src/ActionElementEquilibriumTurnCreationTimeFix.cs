/*
 * Builds the turn creation time fix step on a new GameObject, and QueueSubSequence gives the step
 * the base class queued the injected object as its combatant target.
 */
using UnityEngine;

public class ActionElementEquilibriumTurnCreationTimeFix: ActionElementQueuedSubsequence
{
    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject)
    {
        ActionElementSequenceTurnCreationTimeFix sequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequenceTurnCreationTimeFix;
        // An injected object that is null or not an ICombatant leaves the target null.
        sequence.target = injectedObject as ICombatant;
        
        return sequence;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceTurnCreationTimeFix actionElement = gameObject.AddComponent<ActionElementSequenceTurnCreationTimeFix>();

        actionElement.Source = this;

        return actionElement;
    }

}
