/*
 * Scores a combatant target by how the ability's projected grav inflictions change the number of
 * characters in one squad whose next turn lands on a time step with a global debuff. The squad's
 * combatants are counted on the current timeline and with the projections; when the count moves in
 * the configured direction, this set's desirability is applied times the change. Only turns before
 * the grav equilibrium disaster's next turn count, so with no such disaster nothing is applied.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetTimelinePlacementGlobalDebuff : AITargetingPreferenceTimelinePlacement
{
    public InflictionSourceCharge inflictionSource;
    public SquadType squadType = new();

    public ProjectedOutcome projectedOutcome = new();

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);

        // Unlike the damage variant the target must have status effects rather than HP, and it
        // only gates the scoring; the squad supplies the counted characters.
        if (injectedObject == null || injectedObject is not ICombatant || injectedObject is not IHasStatusEffects || injectedObject is not IHasSquad || Combatant is not IHasSquad)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant or not IHasSquad", LogType.status);
            return;
        }
        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.status);
            return;
        }

        List<ICombatant> characters = new();
        if (squadType == SquadType.allies)
        {
            characters = ActorSquad.Combatants();
        }
        else
        {
            // Any squad type other than allies picks the rival of the actor's squad.
            characters = BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad).Combatants();
        }
        int endangeredCharactersInitial = CountEndangeredCharacters(characters, targetQueryInstruction, new List<InflictionCharge>());
        int endangeredCharactersProjected = CountEndangeredCharacters(characters, targetQueryInstruction, abilityInstruction.ProjectedGravInflictions);
        // E.g. reduce with 2 before and 0 after applies desirability times 2.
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

    protected int CountEndangeredCharacters(List<ICombatant> characters, TargetQueryInstruction targetQueryInstruction, List<InflictionCharge> projectedInflictions)
    {
        int endangeredCharacters = 0;

        // Only passing combatants that are Characters are counted; a combatant of another kind in
        // the list is skipped.
        foreach (Character character in characters.Where(x => x != null && x.TurnSystem && x.TurnSystem.UpcomingTurn && IsTurnBeforeGravEquilibrium(x.TurnSystem.UpcomingTurn)).OfType<Character>())
        {
            // The equilibrium check uses the unprojected turn time; the projections only decide
            // which time step's threat config is asked about the debuff.
            if (BasicManager<BattleManager>.instance.timeline.GetTimeStep(character.TurnSystem.UpcomingTurn.TimeData.Time(true,true, projectedInflictions)).globalThreatConfig.HasGlobalDebuff(character,false, projectedInflictions))
            {
                endangeredCharacters++;
                // Logged during both counts, so one character can appear twice.
                targetQueryInstruction.LogLine("Global debuff for " + character.CharacterConfiguration.name, LogType.status);
            }
        }
        return endangeredCharacters;
    }
}
