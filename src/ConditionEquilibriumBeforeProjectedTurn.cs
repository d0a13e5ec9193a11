using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Condition which checks whether the next turn of the Grav Equilibrium
/// will be before a combatant with specified id's projected turn
/// </summary>
public class ConditionEquilibriumBeforeProjectedTurn : Condition {

    /// <summary>
    /// The combatant to check
    /// </summary>
    public Basic combatantReference;

    /// <summary>
    /// Finds the equilibrium among combatants by configuration name, passing true to Combatants.
    /// </summary>
    protected bool DoesGravEquilibriumParticipateInBattle()
    {
        var grav_equilibrium = BasicManager<BattleManager>.instance.CurrentBattle?.Combatants(true).Find(x => x.CombatantConfiguration.Name == "naturaldisaster-gravequilibrium") as NaturalDisaster;
        return grav_equilibrium != null && grav_equilibrium.TurnSystem.specificity.IsParticipatingInCombat();
    }

    protected int TimeOfNextGravEquilibriumTurn()
    {
        return BasicManager<BattleManager>.instance.CurrentBattle.Combatants(true).Find(x => x.CombatantConfiguration.Name == "naturaldisaster-gravequilibrium").TurnSystem.UpcomingTurn.TimeData.Time();
    }

    /// <summary>
    /// Returns whether the grav equilibrium is supposed to trigger before
    /// a turn at given time
    /// </summary>
    /// <param name="turnTime"></param>
    /// <returns></returns>
    public bool IsGravEquilibriumBeforeTurnTime(int turnTime, List<InflictionCharge> projectedInflictions = null)
    {
        // Short-circuits, so the equilibrium lookups run only while a current battle exists.
        return BasicManager<BattleManager>.instance.CurrentBattle && DoesGravEquilibriumParticipateInBattle() && TimeOfNextGravEquilibriumTurn() < turnTime;
    }

    /// <summary>
    /// Compares against the latest projected turn time, ProjectedTurnTimeMaximum, rather than the
    /// upcoming turn.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // get combatant we're gonna check
        ICombatant combatant = null;
        if (injectedObject != null)
            combatant = injectedObject as ICombatant;
        else
            combatant = (combatantReference as IObjectReference).GetReference(sequence) as ICombatant;

        // Assumes the injected object or reference resolves to an ICombatant with a projection
        // config.
        var projectedTurnTime = combatant.TurnSystem.projectionConfig.ProjectedTurnTimeMaximum;

        Debug.Log("Projected Turn time of " + combatant.CombatantConfiguration.Name + ": " + projectedTurnTime.Time() + " vs. " + (BasicManager<BattleManager>.instance.CurrentBattle && DoesGravEquilibriumParticipateInBattle() ? TimeOfNextGravEquilibriumTurn().ToString() : "none") + " of Grav Equilibrium");

        return IsGravEquilibriumBeforeTurnTime(projectedTurnTime.Time());
    }
}
