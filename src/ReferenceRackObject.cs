/*
 * Returns the configured rackObject unchanged for every query, with no type check and no chain
 * walking. It therefore ends a reference chain at a fixed object.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceRackObject : Basic, IObjectReference
{
    public Basic rackObject;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return rackObject;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
