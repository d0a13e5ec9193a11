/*
 * Scores a combatant target by how the ability's projected grav inflictions change the number of
 * characters in one squad whose next turn lands on a time step with global damage. Counts are
 * taken on the current timeline and on the projected one; when the change goes the configured way,
 * this set's desirability is applied times the size of the change. Characters count only when
 * their turn falls before the grav equilibrium disaster's next turn, so with no such disaster both
 * counts are zero and nothing is applied.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetTimelinePlacementGlobalDamage : AITargetingPreferenceTimelinePlacement
{
    public InflictionSourceCharge inflictionSource;
    public SquadType squadType = new();

    public ProjectedOutcome projectedOutcome = new();

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);

        if (!BasicManager<BattleManager>.instance.CurrentBattle)
        {
            targetQueryInstruction.LogLine("No battle", LogType.status);
            return;
        }

        // The target is only type-checked here; the counts below come from the whole squad, not
        // from the target.
        if (injectedObject == null || injectedObject is not IHasHPConfig || injectedObject is not ICombatant || injectedObject is not IHasSquad || Combatant is not IHasSquad)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant or not IHasSquad", LogType.error);
            return;
        }
        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.error);
            return;
        }

        Squad squad = null;
        if (squadType == SquadType.allies)
        {
            squad = ActorSquad;
        }
        else
        {
            squad = BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad);
        }
        // An empty projection list counts against the timeline as it is now.
        int endangeredCharactersInitial = CountEndangeredCharacters(squad.Characters(), targetQueryInstruction, new List<InflictionCharge>());
        targetQueryInstruction.LogLine("Endangered " + squadType.ToString() + " before: " + endangeredCharactersInitial.ToString(), LogType.status);
        int endangeredCharactersProjected = CountEndangeredCharacters(squad.Characters(), targetQueryInstruction, abilityInstruction.ProjectedGravInflictions);
        targetQueryInstruction.LogLine("Endangered " + squadType.ToString() + " after: " + endangeredCharactersProjected.ToString(), LogType.status);
        // E.g. increase with 1 before and 3 after applies desirability times 2; a change the other
        // way, or none, applies nothing.
        if (projectedOutcome == ProjectedOutcome.increase && endangeredCharactersProjected > endangeredCharactersInitial)
        {
            targetQueryInstruction.LogLine("Endangered " + squadType.ToString() + " before: " + endangeredCharactersInitial.ToString() + ", after: " + endangeredCharactersProjected.ToString(), LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability() * (endangeredCharactersProjected - endangeredCharactersInitial));
        }
        else if (projectedOutcome == ProjectedOutcome.reduce && endangeredCharactersProjected < endangeredCharactersInitial)
        {
            targetQueryInstruction.LogLine("Endangered " + squadType.ToString() + " before: " + endangeredCharactersInitial.ToString() + ", after: " + endangeredCharactersProjected.ToString(), LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability() * (endangeredCharactersInitial - endangeredCharactersProjected));
        }
    }

    protected int CountEndangeredCharacters(List<Character> characters, TargetQueryInstruction targetQueryInstruction, List<InflictionCharge> projectedInflictions)
    {
        int endangeredCharacters = 0;

        // Whether a character counts is decided on its unprojected turn time, since no projections
        // reach the equilibrium check; the projections only choose which time step is looked up.
        foreach (Character character in characters.Where(x=> x != null && x.TurnSystem && x.TurnSystem.UpcomingTurn && IsTurnBeforeGravEquilibrium(x.TurnSystem.UpcomingTurn)))
        {
            if (BasicManager<BattleManager>.instance.timeline.GetTimeStep(character.TurnSystem.UpcomingTurn.TimeData.Time(true,true, projectedInflictions)).globalThreatConfig.HasGlobalDamage(character,false, projectedInflictions))
            {
                endangeredCharacters++;
            }
        }
        return endangeredCharacters;
    }
}
