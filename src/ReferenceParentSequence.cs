/*
 * Returns the parent of a sequence in its SequenceTree. The child sequence comes from
 * targetReference when that is set and is an IObjectReference, and otherwise from the sequence
 * passed in. The lookup is recorded in the child's log.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceParentSequence : Basic, IObjectReference
{
    public Basic targetReference; 

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence injectedSequence)
    {
        BasicSequence sequence = null;
        // A targetReference that is set but is not an IObjectReference is ignored, and the
        // injected sequence is used instead.
        if (targetReference && targetReference as IObjectReference != null)
        {
            // Resolves with the injected sequence as context. A result that is not a BasicSequence
            // becomes null.
            sequence=(targetReference as IObjectReference).GetReference(injectedSequence) as BasicSequence;
        }
        else
        {
            sequence = injectedSequence;
        }
        
        if (!sequence)
        {
            Debug.LogWarning($"ReferenceParentSequence: target sequence not found");
            return null;
        }

        // ParentSequence is called once for the log line and once for the returned result.
        sequence.LogLine($"Referenced parent of {sequence.name}: {sequence.SequenceTree.ParentSequence().name}", LogType.status);
        return sequence.SequenceTree.ParentSequence();

    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic> { GetReference(sequence) };
    }
}
