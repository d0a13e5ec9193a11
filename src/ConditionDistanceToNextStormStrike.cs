/*
 * Compares how many time units remain until the storm's earliest upcoming turn in the current
 * battle against a ValueObject threshold, using the chosen NumericCondition.
 */
using System.Linq;

/// <summary>
///     Condition which checks the time distance to the next storm strike.
/// </summary>
public class ConditionDistanceToNextStormStrike : Condition
{
    public NumericCondition mode;
    public ValueObject     value;

    public NaturalDisaster Storm => BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle == null)
            return false;

        // A storm with no upcoming turn, or with no storm turn in the battle's upcoming list,
        // counts as met.
        if (Storm.TurnSystem.UpcomingTurn == null)
            return true;

        var upcomingTurn = BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.UpcomingTurns().ToList().Where(x => x.Combatant == Storm).OrderBy(x => x.TimeData.Time()).FirstOrDefault();
        if (upcomingTurn == null)
            return true;

        // Example: a storm turn at time 12 with the timeline at 9 gives a distance of 3, so
        // biggerThan with value 2 passes.
        int distance = upcomingTurn.TimeData.Time() - BasicManager<BattleManager>.instance.timeline.CurrentTime;

        switch (mode)
        {
            case NumericCondition.isEqual:    return distance == value.GetValue();
            case NumericCondition.isNotEqual: return distance != value.GetValue();
            case NumericCondition.biggerThan:  return distance > value.GetValue();
            case NumericCondition.smallerThan: return distance < value.GetValue();
        }

        // Reached only for a mode outside the four handled cases.
        return false;
    }
}
