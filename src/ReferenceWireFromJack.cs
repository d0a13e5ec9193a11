/*
 * Resolves to the wire plugged into the assigned jack, or null when the jack has no plugging
 * config.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReferenceWireFromJack : Basic, IObjectReference {
    public Jack jack;

    public Basic GetProjectedReference (AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return GetReference(sequence);
    }

    public Basic GetReference (BasicSequence sequence)
    {
        return jack.pluggingConfig?.Wire;
    }

    public List<Basic> GetTargets (BasicSequence sequence)
    {
        // An absent wire gives an empty list, so callers see zero or one target.
        if (GetReference (sequence) != null)
            return new List<Basic> { GetReference(sequence) };
        else
            return new List<Basic> ();
    }
}
