/*
 * Scores a candidate target by how many characters in the chosen squad would receive global
 * healing at their next turn, comparing the timeline without and with the ability's projected grav
 * inflictions. A baseline count uses an empty projection list and a second count uses
 * abilityInstruction.ProjectedGravInflictions. When the change matches projectedOutcome,
 * GetDesirability(0) times the change is added to the query.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetTimelinePlacementGlobalHealing : AITargetingPreferenceTimelinePlacement
{
    public InflictionSourceCharge inflictionSource;
    public SquadType squadType;
    public ProjectedOutcome projectedOutcome;

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);

        // Besides squad membership, the injected target must expose an HP config; otherwise the
        // method logs and returns without adding desirability.
        if (injectedObject == null || injectedObject is not IHasHPConfig || injectedObject is not ICombatant || injectedObject is not IHasSquad || targetSource.Action.Combatant is not IHasSquad)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant or not IHasSquad", LogType.status);
            return;
        }

        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.status);
            return;
        }

        // squadType allies counts the acting squad; any other value counts the squad that the
        // current battle reports as its rival.
        Squad squad = null; 
        
        if (squadType == SquadType.allies)
        {
            squad = ActorSquad;
        }
        else
        {
            squad = BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad);
        }

        int countingBeforeAbility = CountBenefittingCharacters(squad.Characters(), targetQueryInstruction, new List<InflictionCharge>());
        int countingAfterAbility = CountBenefittingCharacters(squad.Characters(), targetQueryInstruction, abilityInstruction.ProjectedGravInflictions);
        
        // Example: with reduce, 4 benefitting before and 2 after adds GetDesirability(0) * 2; if
        // the count rises or stays the same, nothing is applied.
        if (projectedOutcome == ProjectedOutcome.increase && countingAfterAbility > countingBeforeAbility)
        {
            targetQueryInstruction.LogLine("Benefitting " + squadType.ToString() + " before: " + countingBeforeAbility + ", after: " + countingAfterAbility, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0) * (countingAfterAbility - countingBeforeAbility));
        }
        else if (projectedOutcome == ProjectedOutcome.reduce && countingAfterAbility < countingBeforeAbility)
        {
            targetQueryInstruction.LogLine("Benefitting " + squadType.ToString() + " before: " + countingBeforeAbility + ", after: " + countingAfterAbility, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0) * (countingBeforeAbility - countingAfterAbility));
        }
    }

    protected int CountBenefittingCharacters(List<Character> characters, TargetQueryInstruction targetQueryInstruction, List<InflictionCharge> projectedInflictions)
    {
        int counting = 0;

        // Only non-null characters with a turn system and an upcoming turn before grav equilibrium
        // are checked.
        foreach (Character character in characters.Where(x => x != null && x.TurnSystem && x.TurnSystem.UpcomingTurn && IsTurnBeforeGravEquilibrium(x.TurnSystem.UpcomingTurn)))
        {
            // The time step is looked up at the upcoming turn time recalculated with the projected
            // inflictions, so a projection that shifts a turn can move it onto a step with or
            // without global healing.
            if (BasicManager<BattleManager>.instance.timeline.GetTimeStep(character.TurnSystem.UpcomingTurn.TimeData.Time(true, true, projectedInflictions)).globalThreatConfig.HasGlobalHealing(character, false, projectedInflictions))
            {
                counting++;
                targetQueryInstruction.LogLine("Global healing for " + character.CharacterConfiguration.name, LogType.status);
            }
        }

        return counting;
    }
}
