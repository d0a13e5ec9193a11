/*
 * Chooses a single time step target inside a coroutine, using the same case chain as the
 * single-module query with one difference: autoTargeting picks a random instruction before the
 * player prompt is considered. A pre-attached instruction is used only when exactly one matches
 * this query's source. The player prompt puts input into targeting mode and waits until the
 * TargetedTimeStep setter marks the query selected. Submit supplies that value from the marked
 * target or from a lone possible target.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryTargetTimeStep : QueryTargetSingle
{
    [SerializeField]
    protected TimeStep _targetedTimeStep;
    public TimeStep TargetedTimeStep
    {
        get => _targetedTimeStep;
        set
        {
            _targetedTimeStep = value;
            HasSelected = true;
        }
    }

    protected override IEnumerator Content()
    {
        if (AbilityInstruction == null) AbilityInstruction = CreateAbilityInstructionOnTheFly();

        var prematureInstructions = AbilityInstruction.TargetQueryInstructions.Where(x => x.TargetSource == TargetQuerySource).ToList();

        // Zero or several matching instructions fall through to on-the-fly targeting.
        if (prematureInstructions.Count == 1)
        {
            LogLine("Premeditated targeting", LogType.status);
            _instructionToExecute = prematureInstructions[0];
            TargetedTimeStep = _instructionToExecute.Target as TimeStep;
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

                // Null goes through the setter so HasSelected is set even with no target.
                TargetedTimeStep = null;
            }
            else if (PossibleTargets.Count == 1)
            {
                LogLine("Auto firing on single target", LogType.status);
                _instructionToExecute = TargetingInstructions.First();
                TargetedTimeStep = _instructionToExecute.Target as TimeStep;
            }
            else if (autoTargeting)
            {
                LogLine("Auto Targeting Random Time Step", LogType.status);
                _instructionToExecute = TargetingInstructions.RandomElement();
                TargetedTimeStep = _instructionToExecute.Target as TimeStep;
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
                TargetedTimeStep = _instructionToExecute.Target as TimeStep;
            }
            else if (AbilityInstruction.TargetQueryInstructions.Any(x => x.Desirability > 0))
            {
                LogLine("Smart Targeting by Desirability", LogType.status);
                // RandomElement breaks ties at the top score: scores 3, 1 and 3 pick one of the
                // two scored 3.
                _instructionToExecute = AbilityInstruction.TargetQueryInstructions
                    .Where(x => x.Desirability == AbilityInstruction.TargetQueryInstructions.Max(y => y.Desirability))
                    .ToList()
                    .RandomElement();
                TargetedTimeStep = _instructionToExecute.Target as TimeStep;
            }

            else
            {
                LogLine("No Targeting instruction > Desirability 0, target nothing", LogType.status);
                TargetedTimeStep = null;
            }
        }

        if (Timing().beforeResolution > 0) yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
    }

    protected override IEnumerator PromptTargetingToPlayer()
    {
        yield return StartCoroutine(base.PromptTargetingToPlayer());

        InputManager.instance.StartQueryTargeting(this);
        SequenceQueue.instance.TargetQueryChanged.Invoke();
        while (!HasSelected) yield return null;
        InputManager.instance.StopQueryTargeting();
    }

    /// <summary>
    /// If nothing is marked and several targets remain, nothing is assigned and the prompt keeps
    /// waiting.
    /// </summary>
    public override void Submit()
    {
        if (MarkedTarget != null)
        {
            TargetedTimeStep = MarkedTarget as TimeStep;
        }
        else if (PossibleTargets.Count == 1)
        {
            TargetedTimeStep = PossibleTargets.First() as TimeStep;
        }
    }
}
