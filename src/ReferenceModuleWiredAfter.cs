/*
 * Returns the module on the far side of a fully wired jack, found through the jack's
 * pluggingConfig.OtherJack(). The projected path logs an error when the jack is missing or not
 * fully wired, while the actual path returns null silently. Neither path uses the instruction or
 * the sequence.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceModuleWiredAfter : Basic, IObjectReference
{
    public Jack jack;

    public override void Start()
    {
        base.Start();
        if (!jack) Debug.LogError("[ReferenceModuleWiredAfter] No jack reference set", this);
    }

    protected Module GetProjectedModule(AbilityInstruction instruction, BasicSequence sequence)
    {
        // IsFullyWired is checked first, so OtherJack is only asked for on a fully wired jack.
        if (jack && jack.pluggingConfig.IsFullyWired()) return jack.pluggingConfig.OtherJack().Module;

        Debug.LogError("[ReferenceModuleWiredAfter] Illegal target type", this);
        return null;
    }

    protected Module GetModule(BasicSequence sequence)
    {
        if (jack && jack.pluggingConfig.IsFullyWired()) return jack.pluggingConfig.OtherJack().Module;
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetProjectedModule(instruction, sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return GetModule(sequence);
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
