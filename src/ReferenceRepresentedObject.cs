/*
 * Returns the object that representation stands for, via IRepresentation.RepresentedObject cast to
 * Basic. The sequence and instruction are ignored. A represented object that is not a Basic comes
 * back as null.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceRepresentedObject : Basic, IObjectReference
{
    public Basic representation;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return (representation as IRepresentation).RepresentedObject as Basic;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
