/*
 * Scores a candidate target for an AI ability by how much the ability would change the number of
 * chosen combatants who face global deceleration at their next turn. EvaluateTargetDesirability
 * picks allies or the rival squad and filters them by whether their AI config benefits from
 * positive charge. It then calls CountInflictedCharacters twice: once with no projected
 * inflictions as a baseline, and once with the ability's projected grav inflictions. If the count
 * moves in the direction set by projectedOutcome, the difference scales GetDesirability(0) and is
 * added to the query through ApplyDesirability.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetTimelinePlacementGlobalGravCharge : AITargetingPreferenceTimelinePlacement
{
    public InflictionSourceCharge inflictionSource;
    public SquadType squadType;
    public ProjectedOutcome projectedOutcome;
    public AttitudeGravCharge attitude;

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);
        
        // Returns before any counting when the injected target or the acting combatant cannot be
        // placed in a squad, so nothing is added to desirability in that case.
        if (injectedObject == null || injectedObject is not ICombatant || injectedObject is not IHasSquad || Combatant is not IHasSquad)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant or not IHasSquad", LogType.status);
            return;
        }

        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.status);
            return;
        }

        List<ICombatant> characters = new List<ICombatant>();

        if (squadType == SquadType.allies)
        {
            characters = ActorSquad.Combatants();
        }
        else
        {
            characters = BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad).Combatants();
        }

        // The two branches split the squad into complementary sets: combatants whose AI config
        // benefits from positive charge, or those with no AI config or one that does not.
        if (attitude == AttitudeGravCharge.wantsGravCharge)
        {
            characters = characters.Where(x => x.AIConfig() && x.AIConfig().BenefitsFromReceivingPositiveCharge()).ToList();
        }
        else
        {
            characters = characters.Where(x => x.AIConfig() == false || x.AIConfig().BenefitsFromReceivingPositiveCharge() == false).ToList();

        }

        // An empty projection list gives the timeline as it stands, so the two counts differ only
        // by the ability's projected inflictions.
        int countingBeforeAbility = CountInflictedCharacters(characters, targetQueryInstruction, new List<InflictionCharge>());
        int countingAfterAbility = CountInflictedCharacters(characters, targetQueryInstruction, abilityInstruction.ProjectedGravInflictions);
        
        // Example: before 1 and after 3 with projectedOutcome increase adds GetDesirability(0) *
        // 2; equal counts, or a change in the other direction, add nothing.
        if (projectedOutcome == ProjectedOutcome.increase && countingAfterAbility > countingBeforeAbility)
        {
            targetQueryInstruction.LogLine("Inflicted " + attitude.ToString() + " before: " + countingBeforeAbility + ", after: " + countingAfterAbility, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0) * (countingAfterAbility - countingBeforeAbility));
        }
        else if (projectedOutcome == ProjectedOutcome.reduce && countingAfterAbility < countingBeforeAbility)
        {
            targetQueryInstruction.LogLine("Inflicted " + attitude.ToString() + " before: " + countingBeforeAbility + ", after: " + countingAfterAbility, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0) * (countingBeforeAbility - countingAfterAbility));
        }

    }

    protected int CountInflictedCharacters(List<ICombatant> characters, TargetQueryInstruction targetQueryInstruction, List<InflictionCharge> projectedInflictions)
    {
        int counting = 0;

        // Combatants that are not Character are skipped by OfType, and only turns before
        // grav equilibrium count.
        foreach (Character character in characters.Where(x => x != null && x.TurnSystem && x.TurnSystem.UpcomingTurn && IsTurnBeforeGravEquilibrium(x.TurnSystem.UpcomingTurn)).OfType<Character>())
        {
            // The upcoming turn's time is recomputed with the projected inflictions, and the
            // global threat config of the timeline step at that time decides whether the character
            // counts.
            if (BasicManager<BattleManager>.instance.timeline.GetTimeStep(character.TurnSystem.UpcomingTurn.TimeData.Time(true, true, projectedInflictions)).globalThreatConfig.HasGlobalDeceleration(character, false, projectedInflictions))
            {
                counting++;
                targetQueryInstruction.LogLine("Global charge for " + character.CharacterConfiguration.name, LogType.status);
            }
        }

        return counting;
    }
}
