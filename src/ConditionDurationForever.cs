/// <summary>
///     Condition which checks whether the duration condition is forever.
/// </summary>
public class ConditionDurationForever : Condition
{
    public DurationConfig durationConfig;

    /// <summary>
    /// Reads the forever flag of the assigned duration config.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        return durationConfig.forever;
    }
}
