using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Condition which checks whether the projected turn of the Grav Equilibrium happens
/// before the target's projected turn
/// </summary>
public class ConditionEquilibriumBeforeUpcomingTurn : Condition
{

    /// <summary>
    /// Combatant to check with Grav Equilibrium
    /// </summary>
    public Basic combatantReference;

    [SerializeField] private NaturalDisasterConfiguration _gravEquilibriumConfiguration;

    public void OnValidate()
    {
        if (_gravEquilibriumConfiguration == null)
        {
            Debug.LogWarning("_gravEquilibriumConfiguration not set", this);
        }
    }

    protected bool DoesGravEquilibriumParticipateInBattle()
    {
        // Looks the equilibrium up by configuration and requires a battle, its presence and active
        // participation.
        return BasicManager<BattleManager>.instance.CurrentBattle && BasicManager<BattleManager>.instance.CurrentBattle.FindCombatant(_gravEquilibriumConfiguration) != null && (BasicManager<BattleManager>.instance.CurrentBattle.FindCombatant(_gravEquilibriumConfiguration) as NaturalDisaster).TurnSystem.specificity.IsParticipatingInCombat();
    }

    protected int TimeOfNextGravEquilibriumTurn()
    {
        return BasicManager<BattleManager>.instance.CurrentBattle.FindCombatant(_gravEquilibriumConfiguration).TurnSystem.UpcomingTurn.TimeData.Time();
    }

    /// <summary>
    /// Returns whether the grav equilibrium is supposed to trigger before
    /// a turn at given time
    /// </summary>
    /// <param name="timeOfCombatantTurn"></param>
    /// <returns></returns>
    public bool IsGravEquilibriumBeforeNextTurn(int timeOfCombatantTurn, List<InflictionCharge> projectedInflictions = null)
    {
        return BasicManager<BattleManager>.instance.CurrentBattle && TimeOfNextGravEquilibriumTurn() < timeOfCombatantTurn;
    }

    /// <summary>
    /// True only when the equilibrium's upcoming turn time is strictly earlier, for example 4
    /// against 6; equal times give false.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // get combatant we're gonna check
        ICombatant combatant = null;
        if (injectedObject != null)
            combatant = injectedObject as ICombatant;
        else
            combatant = (combatantReference as IObjectReference).GetReference(sequence) as ICombatant;

        // stop immediately if
        // grav equil. is not participating in battle
        // no turns scheduled anymore for combatant.
        // or for next turn the combatant doesn' create a new one
        if (combatant == null 
            || !DoesGravEquilibriumParticipateInBattle() 
            || combatant.TurnSystem.UpcomingTurn == null 
            || combatant.TurnSystem.projectionConfig.ProjectedAbility && combatant.TurnSystem.projectionConfig.ProjectedAbility.dontCreateNextTurn
            )
            return false;

        int turnTimeOfCombatant = combatant.TurnSystem.UpcomingTurn.TimeData.Time();

        return IsGravEquilibriumBeforeNextTurn(turnTimeOfCombatant);
    }
}
