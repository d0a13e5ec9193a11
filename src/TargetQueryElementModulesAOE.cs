/*
 * Targets several modules from both squads, including backpack modules when includeBackpack is
 * set. Selections are read from the QueryTargetModulesAOE last built by InstantiateSequence, which
 * also receives autoTargeting and limitTargetCount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetQueryElementModulesAOE : TargetQueryElementAOE, IObjectReference {
    public bool includeBackpack;

    public QueryTargetModulesAOE LastQuery() {
        return lastQuery as QueryTargetModulesAOE;
    }

    public override Basic GetReference(BasicSequence sequence) {
        // The first selected module serves as the single reference; with none selected the result
        // is null.
        if (LastQuery() && LastQuery ().TargetedModules.Count > 0) {
            return LastQuery().TargetedModules.First();
        }
        return null;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        // An empty or missing selection returns a new empty list rather than null.
        if (LastQuery() && LastQuery ().TargetedModules.Count > 0) {
            return LastQuery().TargetedModules.Cast<Basic>().ToList();
        }
        return new List<Basic> ();
    }

    public override List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battleSequence)
    {
        return battleSequence.Battle.PlayerSquad.Modules (includeBackpack).Concat (battleSequence.Battle.EnemySquad.Modules (includeBackpack)).Cast<ITargetable>().ToList ();
    }

    /// <summary>
    /// Returns null, so ability instructions never project a reference for this area query.
    /// </summary>
    public override Basic GetProjectedReference(AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return null;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        QueryTargetModulesAOE lastSequence = gameObject.AddComponent<QueryTargetModulesAOE> ();
        lastSequence.Source = this;
		lastSequence.autoTargeting = autoTargeting;
		lastSequence.limitTargetCount = limitTargetCount;
		lastQuery = lastSequence;

        return lastQuery;
    }
}
