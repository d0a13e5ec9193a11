/// <summary>
/// Condition checking whether a dying character is member of a squad
/// given by an enum
/// </summary>
public class ConditionDyingCharacterSquadAbsolute : Condition {

    /// <summary>
    /// Squad choice
    /// </summary>
    public SquadChoiceAbsolute squad;

    /// <summary>
    /// Retrieves the squad according to the squad choice
    /// </summary>
    /// <returns></returns>
    private Squad GetSquad()
    {
        // Any choice other than playerSquad maps to the current battle's enemy squad.
        if (squad == SquadChoiceAbsolute.playerSquad)
            return BasicManager<RunManager>.instance.currentRun.playerSquad;
        else
            return BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        var death_sequence = sequence as ActionElementSequenceCharacterDeath;
        if (death_sequence != null)
        {
            var death_character = death_sequence.IHasHPConfig as Character;
            if (death_character != null)
            {
                // Needs a current run and battle, and is false for deaths of non-Character
                // objects.
                return death_character.Squad == GetSquad();
            }
        }

        return false;
    }
}
