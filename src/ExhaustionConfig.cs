/*
 * Wraps an optional Roll: the minimum, the maximum, a thrown result and the text form all come
 * from the roll, and without one the numbers are 0 and the text is "n/a". CombatantTurnSystem uses
 * the bounds for its random roll, and CombatantTurnProjection uses them as projection bounds.
 */
using UnityEngine;

public class ExhaustionConfig : BasicConfig
{
    public Roll exhaustionRoll;

    public int MinExhaustion()
    {
        if (exhaustionRoll)
            return exhaustionRoll.MinResult();
        else
            return 0;
    }

    public int MaxExhaustion()
    {
        if (exhaustionRoll)
            return exhaustionRoll.MaxResult();
        else
            return 0;
    }

    public int ExhaustionResult(BasicSequence sequence)
    {
        if (exhaustionRoll)
            return exhaustionRoll.Throw(sequence);
        else
            return 0;
    }

    public override string ToString()
    {
        if (exhaustionRoll)
            return exhaustionRoll.ToString();
        else
            return "n/a";
    }
}
