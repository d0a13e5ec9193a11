/*
 * Chooses a single module target for an ability inside a coroutine. An instruction already
 * attached for this query's source is used only when exactly one matches. Otherwise possible
 * targets are generated and scored, and a chain of cases picks the result: nothing, the only
 * target, a prompt to the player, a random pick, or the best by desirability. Setting
 * TargetedModule marks the query as selected, which is what ends the player prompt that Submit
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryTargetModule : QueryTargetSingle
{
    [SerializeField]
    protected Module _targetedModule;

    public Module TargetedModule
    {
        get => _targetedModule;
        set
        {
            _targetedModule = value;
            HasSelected = true;
        }
    }

    protected override IEnumerator Content()
    {
        if (AbilityInstruction == null) AbilityInstruction = CreateAbilityInstructionOnTheFly();

        var prematureInstructions = AbilityInstruction.TargetQueryInstructions.Where(x => x.TargetSource == TargetQuerySource).ToList();

        // Zero or several matching instructions both fall through to on-the-fly targeting.
        if (prematureInstructions.Count == 1)
        {
            LogLine("Premeditated targeting", LogType.status);
            _instructionToExecute = prematureInstructions[0];
            TargetedModule = _instructionToExecute.Target as Module;
        }
        else
        {
            LogLine("Targeting on the fly", LogType.status);

            CreatePossibleTargetingInstructionsOnTheFly(AbilityInstruction);
            AbilityInstruction.EvaluateDesirability();

            if (PossibleTargets.Count == 0)
            {
                LogLine("No possible targets", LogType.status);
                ActionSequence().Combatant.RepresentationConfig.CreateWorldMessage(
                "message-notarget",
                MessageType.error,
                new Dictionary<string, string>()
                    .Append(new KeyValuePair<string, string>(
                        "$NAME$", ActionSequence().RackObject.Name()))
                    .ToDictionary(x => x.Key, x => x.Value));

                // Null is assigned through the setter so HasSelected is set even with no target.
                TargetedModule = null;
            }
            else if (PossibleTargets.Count == 1)
            {
                LogLine("Auto firing on single target", LogType.status);
                _instructionToExecute = TargetingInstructions.First();
                TargetedModule = _instructionToExecute.Target as Module;
            }
            else if (Action.Combatant is PlayerCharacter && autoTargeting == false)
            {
                LogLine("Prompted targeting to player", LogType.status);
                yield return StartCoroutine(PromptTargetingToPlayer());
            }
            else if (TargetQuerySource.RandomizeTargets)
            {
                LogLine("Randomized Targeting", LogType.status);
                _instructionToExecute = AbilityInstruction.TargetQueryInstructions.RandomElement();
                TargetedModule = _instructionToExecute.Target as Module;
            }
            else if (AbilityInstruction.TargetQueryInstructions.Any(x => x.Desirability > 0))
            {
                LogLine("Smart Targeting by Desirability", LogType.status);
                _instructionToExecute = AbilityInstruction.TargetQueryInstructions
                    .Where(x => x.Desirability == AbilityInstruction.TargetQueryInstructions.Max(y => y.Desirability))
                    .ToList()
                    .RandomElement();
                TargetedModule = _instructionToExecute.Target as Module;
            }

            else
            {
                // Reached when no instruction scores above zero, including when all scores are
                // zero or negative.
                LogLine("No Targeting instruction > Desirability 0, target nothing", LogType.status);
                TargetedModule = null;
            }
        }

        if (Timing().beforeResolution > 0) yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
    }

    protected override IEnumerator PromptTargetingToPlayer()
    {
        yield return StartCoroutine(base.PromptTargetingToPlayer());

        // Input stays in module-targeting mode while the loop yields once per frame until the
        // setter sets HasSelected. Only then is that input mode stopped.
        InputManager.instance.StartQueryTargetingModule(this);
        SequenceQueue.instance.TargetQueryChanged.Invoke();
        while (!HasSelected) yield return null;
        InputManager.instance.StopQueryTargetingModule();
    }

    /// <summary>
    /// A marked target wins. With nothing marked, a lone possible target is taken. Otherwise
    /// nothing is assigned, so the prompt loop keeps waiting.
    /// </summary>
    public override void Submit()
    {
        if (MarkedTarget != null)
        {
            TargetedModule = MarkedTarget as Module;
        }
        else if (PossibleTargets.Count == 1)
        {
            TargetedModule = PossibleTargets.First() as Module;
        }
    }
}
