/*
 * Targets one time step on the battle timeline within a distance window, and reads the chosen step
 * back from the QueryTargetTimeStep last built by InstantiateSequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetQueryElementTimeStep : TargetQueryElementSingle, IObjectReference {
    public int minimumDistance;
    public int maximumDistance;

    public QueryTargetTimeStep LastQuery() {
        return lastQuery as QueryTargetTimeStep;
    }    

    /// <summary>
    /// Null until a query exists and has picked a step.
    /// </summary>
    public override Basic GetReference(BasicSequence sequence) {
        if (LastQuery() && LastQuery ().TargetedTimeStep) {
            return LastQuery().TargetedTimeStep;
        }
        return null;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        if (LastQuery()) {
            return new List<Basic> { LastQuery().TargetedTimeStep };
        }
        return new List<Basic>();
    }     

    public override List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battle)
    {
        // Candidates come from the BattleManager timeline, not from the passed battle. Both bounds
        // are inclusive, so a window of 1 to 3 keeps steps whose timeDifference is 1, 2 or 3.
        return BasicManager<BattleManager>.instance.timeline.timeSteps.Where(x => x.timeDifference >= minimumDistance && x.timeDifference <= maximumDistance).Cast<ITargetable>().ToList ();
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        QueryTargetTimeStep lastSequence = gameObject.AddComponent<QueryTargetTimeStep> ();
        lastSequence.Source = this;
		lastSequence.autoTargeting = autoTargeting;
        lastQuery = lastSequence;
        return lastQuery;
    }
}
