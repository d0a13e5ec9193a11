/*
 * Resolves an area query into a list of modules inside a coroutine. Matching pre-attached
 * instructions are used when present. Otherwise possible targets are generated, and either a
 * shuffled subset up to limitTargetCount or all of them are taken. Unlike the single-target
 * queries, desirability is not evaluated here and no message is shown for an empty result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryTargetModulesAOE : QueryTargetAOE
{
    [SerializeField]
    protected List<Module> _targetedModules = new();
    public List<Module> TargetedModules
    {
        get => _targetedModules;
        set
        {
            _targetedModules = value;
            HasSelected = true;
        }
    }

    protected override IEnumerator Content()
    {
        if (AbilityInstruction == null) AbilityInstruction = CreateAbilityInstructionOnTheFly();

        var prematureInstructions = AbilityInstruction.TargetQueryInstructions.Where(x => x.TargetSource == TargetQuerySource).ToList();
        if (prematureInstructions.Count > 0)
        {
            LogLine("Premeditated targeting", LogType.status);
            TargetedModules = prematureInstructions
                .Select(x => x.Target)
                .Cast<Module>()
                .ToList();
        }
        else
        {
            LogLine("Targeting on the fly", LogType.status);
            CreatePossibleTargetingInstructionsOnTheFly(AbilityInstruction);

            if (PossibleTargets.Count == 0)
            {
                LogLine("No possible targets", LogType.status);
                TargetedModules = new List<Module>();
            }

            else if (limitTargetCount != 0)
            {
                LogLine("Limited Target Counts " + limitTargetCount.ToString(), LogType.status);
                // Shuffling first makes the leading limitTargetCount entries a random subset.
                PossibleTargets.Shuffle();
                List<Module> modules = new();
                // The bounds check caps the result at the number of targets: a limit of 3 with 2
                // possible targets yields 2 modules.
                for (int i = 0; i < limitTargetCount; i++)
                {
                    if (PossibleTargets.Count > i)
                    {
                        modules.Add(PossibleTargets[i] as Module);
                    }
                }
                TargetedModules = modules;
            }
            else
            {
                LogLine("No limit to target count, selecting all possible modules", LogType.status);
                // A limit of zero means no limit.
                TargetedModules = PossibleTargets.Cast<Module>().ToList();
            }
        }

        if (Timing().beforeResolution > 0) yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
    }
}
