/*
 * Scores a time step target by how many combatants of the chosen squad have projected turns on it,
 * adding this set's desirability once for each. The projections come from the ability's grav
 * inflictions. A combatant is skipped when the step is not before the grav equilibrium disaster's
 * next turn and its charge is not zero, so past that point only combatants with a charge config at
 * zero count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetCombatantProjectedTurnsOnTimeStep : AITargetingPreferenceSet
{
    [SerializeField]
    TargetQueryElementTimeStep targetSource;
    [SerializeField]
    SquadType squadType = new();
    private ICombatant Combatant
    {
        get { return targetSource.Action.Combatant; }
    }
    private Squad ActorSquad
    {
        get { return (Combatant as IHasSquad).Squad; }
    }

    [SerializeField]
    NaturalDisasterConfiguration _gravEquilibriumConfiguration;

    public void OnValidate()
    {
        if (_gravEquilibriumConfiguration == null)
        {
            Debug.LogWarning("_gravEquilibriumConfiguration not set", this);
        }
    }

    /// <summary>
    /// Allies means the actor's own squad; any other squad type means the battle's rival of that
    /// squad.
    /// </summary>
    public Squad RelevantSquad()
    {
        if (squadType == SquadType.allies)
        {
            return ActorSquad;
        }
        else
        {
            return BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad);
        }
    }

    public bool IsTimeStepBeforeGravEquilibrium(TimeStep timeStep, List<InflictionCharge> projectedInflictions = null)
    {
        // False when there is no battle, no combatant for the configuration, or it is not
        // participating; the disaster's turn time uses the given projections, which the caller
        // leaves null.
        return BasicManager<BattleManager>.instance.CurrentBattle?.FindCombatant(_gravEquilibriumConfiguration) is NaturalDisaster gravEquilibrium && gravEquilibrium.TurnSystem.specificity.IsParticipatingInCombat() && timeStep.AbsoluteTime() < gravEquilibrium.TurnSystem.UpcomingTurn.TimeData.Time(true, false, projectedInflictions);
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

        foreach (ICombatant combatant in timeStep.CombatantsWithProjectedTurnsOnTimeStep(abilityInstruction.ProjectedGravInflictions))
        {
            if (combatant is IHasSquad combatantHasSquad && combatantHasSquad.Squad == RelevantSquad())
            {
                // A combatant without a charge config compares null to 0, which is unequal, so it
                // is skipped past the equilibrium too.
                if (!IsTimeStepBeforeGravEquilibrium(timeStep) && (combatant as IHasChargeConfig)?.ChargeConfig.CurrentChargeValue != 0)
                {
                    continue;
                }
                targetQueryInstruction.LogLine(combatant.CombatantConfiguration.Name + " is on time step and from squad " + squadType.ToString(), LogType.status);
                // Unseeded, so each matching combatant adds the same amount; two matches add it
                // twice.
                targetQueryInstruction.ApplyDesirability(this, GetDesirability());
            }
        }
    }
}
