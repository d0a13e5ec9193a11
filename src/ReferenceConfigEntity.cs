/*
 * Resolves to the Entity of a fixed BasicConfig, ignoring both the instruction and the sequence.
 * Projected and actual results are therefore always the same.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceConfigEntity : Basic, IObjectReference
{
    public BasicConfig config;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return config.Entity;
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return config.Entity;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
