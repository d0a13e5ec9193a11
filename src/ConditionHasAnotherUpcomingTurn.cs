using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Condition that checks whether a combatant has another turn beyond the current (default, not projected)
/// </summary>
public class ConditionHasAnotherUpcomingTurn : Condition {

    public Basic combatantReference;

    /// <summary>
    /// The current turn is counted among upcoming turns, so more than one entry means a further
    /// turn exists.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // get combatant we're gonna check
        ICombatant combatant = null;
        if (injectedObject != null)
            combatant = injectedObject as ICombatant;
        else
            combatant = (combatantReference as IObjectReference).GetReference(sequence) as ICombatant;

        return BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.UpcomingTurns().Count(x => x.Combatant == combatant) > 1;
    }
}
