/*
 * Targets one module from the modules of both squads, including backpack modules when
 * includeBackpack is set, and reads the choice back from the last QueryTargetModule.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetQueryElementModules : TargetQueryElementSingle, IObjectReference {

    public bool includeBackpack;

    public QueryTargetModule LastQuery() {
        return lastQuery as QueryTargetModule;
    }    

    public override Basic GetReference(BasicSequence sequence) {
        if (LastQuery() && LastQuery ().TargetedModule) {
            return LastQuery().TargetedModule;
        }
        return null;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        if (LastQuery()) {
            // Only the query's existence is checked, so the list holds TargetedModule as it
            // stands.
            return new List<Basic> { LastQuery().TargetedModule };
        }
        return new List<Basic>();
    }   

    public override List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battleSequence)
    {
        // Player squad modules come before enemy squad modules; no condition filtering happens
        // here, because PossibleTargets does that.
        return battleSequence.Battle.PlayerSquad.Modules (includeBackpack).Concat (battleSequence.Battle.EnemySquad.Modules (includeBackpack)).Cast<ITargetable>().ToList ();
    }

    public override BasicSequence InstantiateSequence()
    {
        // Copies autoTargeting into the new query.
        GameObject gameObject = new GameObject ();
        QueryTargetModule lastSequence = gameObject.AddComponent<QueryTargetModule> ();
        lastSequence.Source = this;
		lastSequence.autoTargeting = autoTargeting;
		lastQuery = lastSequence;
        return lastQuery;
    }
}
