/*
 * Base for timeline placement preference sets: resolves the acting combatant and its squad through
 * the target source and compares turn times with the next turn of the configured grav equilibrium
 * disaster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AITargetingPreferenceTimelinePlacement : AITargetingPreferenceSet
{
    public TargetQueryElementCombatants targetSource;

    [SerializeField]
    NaturalDisasterConfiguration _gravEquilibriumConfiguration;

    public ICombatant Combatant
    {
        get { return targetSource.Action.Combatant; }
    }
    public Squad ActorSquad
    {
        get { return (Combatant as IHasSquad).Squad; }
    }

    /// <summary>
    /// Unity calls this in the editor when values change, warning while the configuration is empty.
    /// </summary>
    public void OnValidate()
    {
        if (_gravEquilibriumConfiguration == null)
        {
            Debug.LogWarning("No grav equilibrium configuration set", this);
        }
    }

    public bool IsTurnBeforeGravEquilibrium(BattleTurn turn, List<InflictionCharge> projectedInflictions = null)
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle)
        {
            if (BasicManager<BattleManager>.instance.CurrentBattle?.FindCombatant(_gravEquilibriumConfiguration) != null &&
                BasicManager<BattleManager>.instance.CurrentBattle.FindCombatant(_gravEquilibriumConfiguration).TurnSystem.specificity.IsParticipatingInCombat())
            {
                // The turn's time uses the given projections, while the disaster's time is taken
                // without any.
                return turn.TimeData.Time(true,true, projectedInflictions) < TimeOfNextGravEquilibriumTurn();
            }
        }
        // False with no battle, no disaster, or a disaster not taking part, so callers count
        // nothing then.
        return false;
    }

    protected int TimeOfNextGravEquilibriumTurn()
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle?.FindCombatant(_gravEquilibriumConfiguration) != null)
        {
            return BasicManager<BattleManager>.instance.CurrentBattle.FindCombatant(_gravEquilibriumConfiguration).TurnSystem.UpcomingTurn.TimeData.Time(true, true, null);
        }
        // With no such combatant the time is 0.
        return 0;
    }
}
