/// <summary>
/// Met simply mirrors the duration config's IsCurrentlyActive flag and ignores both sequence and
/// target.
/// </summary>
public class ConditionStatusEffectIsCurrentlyActive : Condition
{
    public DurationConfig durationConfig;

    public override bool Met(BasicSequence sequence, Basic target = null) => this.durationConfig.IsCurrentlyActive;
}
