/// <summary>
/// Condition checking whether a dying character is member of a squad
/// given by a reference
/// </summary>
public class ConditionDyingCharacterSquad : Condition {

    /// <summary>
    /// Character whose squad the dying character should be a member of
    /// </summary>
    public Basic characterReferenceForSquad;

    /// <summary>
    /// False unless the sequence is a death of a Character and the reference resolves to a
    /// Character.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        var death_sequence = sequence as ActionElementSequenceCharacterDeath;
        if (death_sequence != null)
        {
            var death_character = death_sequence.IHasHPConfig as Character;
            if (death_character != null)
            {
                // A null-conditional call leaves an unset or non-reference field as null rather
                // than throwing.
                var reference_character = (characterReferenceForSquad as IObjectReference)?.GetReference(sequence) as Character;
                if (reference_character != null)
                    return reference_character.Squad == death_character.Squad;
            }
        }

        return false;
    }
}
