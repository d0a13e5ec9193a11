using UnityEngine;

/// <summary>
/// Condition checking whether a dying <see cref="Combatant"/> is matching with a specified one
/// </summary>
public class ConditionDyingCharacterIdentity : Condition {

    /// <summary>Reference to the combatant to be compared to
    /// </summary>
    public Basic combatantReference;

    /// <summary>
    /// Target combatant to check for
    /// </summary>
    /// <param name="sequence"></param>
    /// <returns></returns>
    public Basic Combatant( BasicSequence sequence)
    {
        return (combatantReference as IObjectReference).GetReference(sequence);
    }

    /// <summary>
    /// Only a character death sequence can satisfy this; any other sequence yields false.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        var death_sequence = sequence as ActionElementSequenceCharacterDeath;
        // Compares the dying object and the referenced combatant by identity as Basic.
        return death_sequence != null && (death_sequence.IHasHPConfig as Basic) == Combatant(sequence);
    }
}
