/*
 * Resolves an area query into a list of combatant targets inside a coroutine. Targets come from
 * instructions already attached for this query's source when any exist. Otherwise possible targets
 * are built and scored, then either taken by desirability up to limitTargetCount or, when the
 * limit is zero, all taken in a fixed order. Targets are kept as Basic objects in a serialized
 * list, and assigning them marks the query as selected. Afterwards it waits the configured
 * pre-resolution time and runs any sub-sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class QueryTargetCombatantsAOE : QueryTargetAOE
{
    [SerializeField]
    protected List<Basic> _selectedCombatants = new();

    public List<ICombatant> TargetedCombatants
    {
        // The getter builds a fresh list on each call, so adding to the returned list leaves the
        // stored targets unchanged.
        get => _selectedCombatants.Cast<ICombatant>().ToList();

        set
        {
            _selectedCombatants = value.Cast<Basic>().ToList();
            HasSelected = true;
        }
    }

    protected override IEnumerator Content()
    {
        if (AbilityInstruction == null) AbilityInstruction = CreateAbilityInstructionOnTheFly();

        var prematureInstructions = AbilityInstruction.TargetQueryInstructions.Where(x => x.TargetSource == TargetQuerySource).ToList();

        // Every matching instruction becomes a target, with no limit applied.
        if (prematureInstructions.Count > 0)
        {
            LogLine("Premeditated targeting", LogType.status);
            TargetedCombatants = prematureInstructions
                .Select(x => x.Target)
                .Cast<ICombatant>()
                .ToList();
        }
        else
        {
            LogLine("Targeting on the fly", LogType.status);
            CreatePossibleTargetingInstructionsOnTheFly(AbilityInstruction);
            AbilityInstruction.EvaluateDesirability();

            if (PossibleTargets.Count == 0)
            {
                LogLine("No possible targets", LogType.status);

                if (Action != null && Action.Combatant != null && Action.Combatant.RepresentationConfig.PhysicalRepresentation() != null)
                    ActionSequence().Combatant.RepresentationConfig.CreateWorldMessage(
                    "message-notarget",
                    MessageType.error,
                    new Dictionary<string, string>()
                        .Append(new KeyValuePair<string, string>(
                    "$NAME$", ActionSequence().RackObject.Name()))
                        .ToDictionary(x => x.Key, x => x.Value));
                // An empty list still goes through the setter, so HasSelected is set even when
                // nothing is targeted.
                TargetedCombatants = new List<ICombatant>();
            }
            else if (limitTargetCount != 0)
            {
                LogLine("Smart Targeting by Desirability. Limited Target Counts " + limitTargetCount.ToString(), LogType.status);
                // All of the ability's target instructions are ranked highest desirability first.
                // With a limit of 2 and scores 5, 3 and 1, the targets scored 5 and 3 are kept.
                _instructionsToExecute = AbilityInstruction.TargetQueryInstructions
                    .OrderByDescending(x => x.Desirability)
                    .Take(limitTargetCount)
                    .ToList();
                TargetedCombatants = _instructionsToExecute
                        .Select(x => x.Target)
                        .Cast<ICombatant>()
                        .ToList();
            }
            else
            {
                LogLine("No limit to target count, selecting all possible combatant", LogType.status);
                // Ordering by initiative, then name, then unique identifier gives tied combatants
                // a repeatable order.
                TargetedCombatants = PossibleTargets
                    .Cast<ICombatant>()
                    .OrderBy(x => x.TurnSystem.Initiative)
                    .ThenBy(x => x.CombatantConfiguration.Name)
                    .ThenBy(x => x.UniqueCombatantIdentifier)
                    .ToList();
            }
        }

        // The delay runs only for a positive beforeResolution, and sub-sequences start after it.
        if (Timing().beforeResolution > 0) yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
    }
}
