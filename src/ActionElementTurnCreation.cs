/*
 * Holds the combatant and time-step query for turn creation, and builds its
 * ActionElementSequenceTurnCreation. TimeStepDistance resolves the query within a sequence and
 * reads that time step's timeDifference.
 */
using UnityEngine;

public class ActionElementTurnCreation : ActionElementQueuedSubsequence {
    
    public Basic combatantReference;
    public TargetQueryElementTimeStep targetQueryElementTimeStep;

    public int TimeStepDistance(BasicSequence sequence) {
        Basic timeStepRef = this.targetQueryElementTimeStep.GetReference(sequence);

        // A null or destroyed reference yields 0, and so does one that is not a TimeStep, so
        // callers cannot tell these cases from a real zero distance.
        if (!timeStepRef) {
            Debug.LogError($"[{nameof(ActionElementTurnCreation)}] No target timestep", this);
            return 0;
        }

        if (!(timeStepRef is TimeStep)) {
            Debug.LogError($"[{nameof(ActionElementTurnCreation)}] Target timestep is not a timestep", this);
            return 0;
        }

        return (timeStepRef as TimeStep).timeDifference;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequenceTurnCreation = gameObject.AddComponent<ActionElementSequenceTurnCreation>();
        actionElementSequenceTurnCreation.Source = this;
        return actionElementSequenceTurnCreation;
    }
}
