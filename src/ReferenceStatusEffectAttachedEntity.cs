/*
 * Resolves to whatever the assigned status effect is attached to, whatever the sequence;
 * GetTargets returns that as a one-item list.
 */
using System.Collections.Generic;

public class ReferenceStatusEffectAttachedEntity : Basic, IObjectReference {
    public StatusEffect statusEffect;

    public IHasStatusEffects AttachedEntity()
    {
        return statusEffect.AttachedTo;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        // The cast yields null when the attached holder is not a Basic.
        return AttachedEntity() as Basic;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        return new List<Basic>() { GetReference(sequence) };
    }
}
