/*
 * Reports the combatant behind the Action of an infliction sequence reached through
 * inflictionSequenceReference. That sequence is resolved with a null sequence argument, so the
 * sequence passed to GetReference or GetProjectedReference plays no part in which infliction
 * sequence is found.
 */
using System.Collections.Generic;
using ASL;

public class ReferenceCombatantSourceFromInflictionSequence : Basic, IObjectReference
{
    public Basic inflictionSequenceReference;

    public InflictionSequence InflictionSequence()
    {
        // Resolves without any sequence context by passing null.
        return (inflictionSequenceReference as IObjectReference).GetReference(null) as InflictionSequence;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        // Like GetReference, this returns null when the sequence cannot be resolved.
        InflictionSequence inflictionSequence = InflictionSequence();
        if (inflictionSequence == null)
        {
            UnityEngine.Debug.LogWarning("InflictionSequence is null");
            return null;
        }

        return inflictionSequence.Action.Combatant as Basic;
    }

    public Basic GetReference(BasicSequence sequence)
    {
        if (InflictionSequence() == null)
        {
            UnityEngine.Debug.LogWarning("InflictionSequence is null");
            return null;
        }

        // InflictionSequence() resolves again here, a second walk after the null test.
        return InflictionSequence().Action.Combatant as Basic;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // May hold a single null element.
        return new List<Basic> { GetReference(sequence) };
    }
}
