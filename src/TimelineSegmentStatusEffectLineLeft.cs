/*
 * Left piece of a status effect's line, colored like the effect's timeline row. It is shown only
 * while its segment's absolute time lies inside the effect's duration window, re-checked on each
 * timeline TimeChanged.
 */
using UnityEngine;

public class TimelineSegmentStatusEffectLineLeft : BasicIcon
{
    public TimelineSegmentStatusEffect timelineSegmentStatusEffect;

    protected StatusEffect StatusEffect => timelineSegmentStatusEffect.StatusEffect();

    /// <summary>
    /// Inclusive on both ends: with BeginningOn 5 and AbsoluteDuration 8, times 5 through 8 show
    /// and 9 does not.
    /// </summary>
    public override bool IsVisible() => StatusEffect.DurationConfig.BeginningOn <= timelineSegmentStatusEffect.AbsoluteTime && !(StatusEffect.DurationConfig.AbsoluteDuration < timelineSegmentStatusEffect.AbsoluteTime);

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshVisibility;
        image.color = timelineSegmentStatusEffect.TimelineStatusEffect().color;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshVisibility;
        }
    }
}
