/*
 * Targets several combatants at once. Candidates are the living combatants of both squads, and the
 * chosen ones are read from the QueryTargetCombatantsAOE last built by InstantiateSequence, which
 * also receives the auto-targeting flag and the target limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetQueryElementCombatantsAOE : TargetQueryElementAOE, IObjectReference {

    public QueryTargetCombatantsAOE LastQuery() {
        return lastQuery as QueryTargetCombatantsAOE;
    }

    public override Basic GetReference(BasicSequence sequence)
    {
        // The first chosen combatant stands in as the single reference; an empty selection gives
        // null.
        if (LastQuery() && LastQuery ().TargetedCombatants.Count > 0) {
            return LastQuery().TargetedCombatants.First() as Basic;
        }
        return null;
    }

    public override List<Basic> GetTargets(BasicSequence sequence)
    {
        if (LastQuery() != null && LastQuery ().TargetedCombatants.Count > 0) {
            return LastQuery().TargetedCombatants.Cast<Basic>().ToList();
        }
        return new List<Basic>();
    }

    public override List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battleSequence)
    {
        // Uses the same candidate order as the single-combatant query: living players by ascending
        // initiative, then living enemies by ascending initiative.
        return battleSequence.Battle.PlayerSquad.Combatants ().Where (x => (x as Character).HPConfig.IsDead == false).OrderBy(x => x.TurnSystem.Initiative).Concat (battleSequence.Battle.EnemySquad.Combatants ().Where (x => (x as Character).HPConfig.IsDead == false).OrderBy(x => x.TurnSystem.Initiative)).Cast<ITargetable>().ToList ();
    }

    /// <summary>
    /// Overridden to return null, so ability instructions never project a reference for this area
    /// query.
    /// </summary>
    public override Basic GetProjectedReference(AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return null;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        QueryTargetCombatantsAOE lastSequence = gameObject.AddComponent<QueryTargetCombatantsAOE> ();
        lastSequence.Source = this;
		lastSequence.autoTargeting = autoTargeting;
		lastSequence.limitTargetCount = limitTargetCount;
        lastQuery = lastSequence;

        return lastQuery;
    }
}
