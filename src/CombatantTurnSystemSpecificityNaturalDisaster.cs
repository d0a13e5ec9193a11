/*
 * Natural disasters decide whether they take part from a flag, not from having an upcoming turn.
 */
using UnityEngine.Serialization;

public class CombatantTurnSystemSpecificityNaturalDisaster : CombatantTurnSystemSpecificity
{
    [FormerlySerializedAs("dontParticipateInCombat")] public bool dontCreateTurnAtTheBeginningOfCombat = false;

    public override bool IsParticipatingInCombat()
    {
        // They take part unless they are set not to create a turn when combat begins.
        return !dontCreateTurnAtTheBeginningOfCombat;
    }
}
