/*
 * Scores a time step target by counting chosen-squad combatants whose turns fall on it, with the
 * timeline projected through the ability's grav inflictions, and adds this set's desirability once
 * per match. The grav equilibrium disaster is found by its configuration name; past its next turn
 * only combatants with zero charge are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetCombatantTurnsOnTimeStep : AITargetingPreferenceSet
{
    public TargetQueryElementTimeStep targetSource;
    public SquadType squadType = new();
    public ICombatant Combatant
    {
        get { return targetSource.Action.Combatant; }
    }
    public Squad ActorSquad
    {
        get { return (Combatant as IHasSquad).Squad; }
    }
    


    public Squad RelevantSquad()
    {
        if(squadType == SquadType.allies)
        {
            return ActorSquad;
        }
        else
        {
            // Any squad type other than allies selects the rival of the actor's squad.
            return BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad);
        }
    }

    

    public bool IsTimeStepBeforeGravEquilibrium(TimeStep timeStep, List<InflictionCharge> projectedInflictions = null)
    {
        // False when no battle exists, no combatant has that name or it is not participating; the
        // equilibrium's turn time uses the given projections, which are null from the caller
        // below.
        return BasicManager<BattleManager>.instance.CurrentBattle?.Combatants(true).Find(x => x.CombatantConfiguration.Name == "naturaldisaster-gravequilibrium") is NaturalDisaster gravEquilibrium && gravEquilibrium.TurnSystem.specificity.IsParticipatingInCombat() && timeStep.AbsoluteTime() < gravEquilibrium.TurnSystem.UpcomingTurn.TimeData.Time(true,false, projectedInflictions);
    }

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);
        TimeStep timeStep = injectedObject as TimeStep;
        if(!timeStep)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not TimeStep", LogType.status);
            return;
        }

        foreach (ICombatant combatant in timeStep.CombatantsWithTurnsOnTimeStep(abilityInstruction.ProjectedGravInflictions))
        {
            if (combatant is IHasSquad && (combatant as IHasSquad).Squad == RelevantSquad())
            {
                // A combatant lacking a charge config yields null here, which is not 0, so it is
                // skipped as if charged.
                if(!IsTimeStepBeforeGravEquilibrium(timeStep) && (combatant as IHasChargeConfig)?.ChargeConfig.CurrentChargeValue != 0)
                {
                    continue;
                }
                targetQueryInstruction.LogLine(combatant.CombatantConfiguration.Name + " is on time step and from squad " + squadType.ToString(), LogType.status);
                targetQueryInstruction.ApplyDesirability(this, GetDesirability());
            }
        }
    }
}
