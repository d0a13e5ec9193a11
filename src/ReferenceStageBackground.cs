/*
 * Resolves every lookup, projected or not, to the StageBackground.instance singleton and ignores
 * the sequence; GetTargets returns it as the only list entry.
 */
using System.Collections.Generic;

public class ReferenceStageBackground : Basic, IObjectReference {
    public Basic GetReference (BasicSequence sequence) {
        return StageBackground.instance;
    }

    public List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic>() { GetReference(sequence) };
    }

    public Basic GetProjectedReference(AbilityInstruction instruction = null, BasicSequence sequence = null) {
        return GetReference (sequence);
    }
}
