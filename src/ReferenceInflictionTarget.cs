/*
 * Returns the target of the current sequence when that sequence is an InflictionSequence. Any
 * other sequence, or a null one, gives null. The instruction is ignored, so projected and actual
 * results match.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceInflictionTarget : Basic, IObjectReference
{
    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        var infliction = sequence as InflictionSequence;
        if (infliction != null) return infliction.Target() as Basic;
        return null;
    }

    public Basic GetReference(BasicSequence sequence)
    {
        var infliction = sequence as InflictionSequence;
        if (infliction != null) return infliction.Target() as Basic;
        return null;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // The list holds null when the sequence is not an infliction.
        return new List<Basic> { GetReference(sequence) };
    }
}
