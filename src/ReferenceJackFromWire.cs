/*
 * Returns either the input or the output jack of a fixed Wire, as chosen by jackToObserve. It
 * returns null when that end is missing or when jackToObserve matches neither case.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceJackFromWire : Basic, IObjectReference
{
    public Wire wire;
    public JackType jackToObserve;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        // Unity's bool test on the jack rejects missing or destroyed jacks.
        if (jackToObserve == JackType.inputJack && wire.InputJack) return wire.InputJack;
        if (jackToObserve == JackType.outputJack && wire.OutputJack) return wire.OutputJack;
        return null;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // Returns an empty list instead of a null entry.
        if (GetReference(sequence) != null) return new List<Basic> { GetReference(sequence) };
        return new List<Basic>();
    }
}
