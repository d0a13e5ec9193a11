/*
 * Resolves to the sequence it is given, so a projection made without a sequence yields null;
 * GetTargets wraps that result in a one-item list.
 */
using System.Collections.Generic;

public class ReferenceSequence : Basic, IObjectReference {
    public Basic GetProjectedReference (AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence) {
        return sequence;
    }

    public List<Basic> GetTargets (BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
