/*
 * Targets one combatant. Candidates are the living members of both squads, and the choice is read
 * back from the QueryTargetCombatant last created by InstantiateSequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetQueryElementCombatants : TargetQueryElementSingle, IObjectReference {

    public QueryTargetCombatant LastQuery() {
        return lastQuery as QueryTargetCombatant;
    }

    /// <summary>
    /// Returns null before any query exists or while the query has no target.
    /// </summary>
    public override Basic GetReference(BasicSequence sequence) {
        if (LastQuery() && LastQuery().TargetedCombatant != null) {
            return LastQuery().TargetedCombatant as Basic;
        }
        return null;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        // Unlike GetReference, this checks only that a query exists, not its target.
        if (LastQuery()) {
            return new List<Basic> { LastQuery().TargetedCombatant as Basic };
        }
        return new List<Basic>();
    }

    public override List<ITargetable> UnfilteredTargets(BasicSequence sequence, BattleSequence battleSequence)
    {
        // Living player combatants come first, sorted by ascending initiative, then living enemies
        // sorted the same way; every combatant must be a Character.
        return battleSequence.Battle.PlayerSquad.Combatants ().Where (x => (x as Character).HPConfig.IsDead == false).OrderBy(x => x.TurnSystem.Initiative).Concat (battleSequence.Battle.EnemySquad.Combatants ().Where (x => (x as Character).HPConfig.IsDead == false).OrderBy(x => x.TurnSystem.Initiative)).Cast<ITargetable>().ToList ();
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        QueryTargetCombatant lastSequence = gameObject.AddComponent<QueryTargetCombatant> ();
        lastSequence.Source = this;
		lastSequence.autoTargeting = autoTargeting;
		lastQuery = lastSequence;
        return lastQuery;
    }
}
