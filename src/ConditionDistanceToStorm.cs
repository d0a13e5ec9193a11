/// <summary>
///     Condition which checks the time distance to the beginning of the storm.
/// </summary>
public class ConditionDistanceToStorm : Condition
{
    public NumericCondition mode;
    public ValueObject     value;

    /// <summary>
    /// Looked up by code on each call, so every Met sees the current chapter's disaster list.
    /// </summary>
    public NaturalDisaster Storm() => BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // Distance is the storm's TotalBeginningOfStorm minus the timeline's current time; a
        // beginning of 20 and a current time of 14 give 6, so smallerThan with value 8 passes.
        int distance = (Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).TotalBeginningOfStorm - BasicManager<BattleManager>.instance.timeline.CurrentTime;

        switch (mode)
        {
            case NumericCondition.isEqual:    return distance == value.GetValue();
            case NumericCondition.isNotEqual: return distance != value.GetValue();
            case NumericCondition.biggerThan:  return distance > value.GetValue();
            case NumericCondition.smallerThan: return distance < value.GetValue();
        }

        // Reached only for an unhandled mode.
        return false;
    }
}
