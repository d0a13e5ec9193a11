/*
 * Shows the left fade marker of a status-effect segment only at the effect's start. That is when
 * the segment's timeDifference is 0 or its AbsoluteTime equals DurationConfig.BeginningOn,
 * rechecked each time the battle timeline's time changes.
 */
using UnityEngine;

public class IconSpecificityTimelineSegmentStatusEffectFadeLeft : IconSpecificity
{
	public TimelineSegmentStatusEffect timelineSegmentStatusEffect;

	protected StatusEffect StatusEffect
	{
		get { return timelineSegmentStatusEffect.StatusEffect(); }
	}

	public bool IsFade
	{
		get { return timelineSegmentStatusEffect.timeDifference == 0 || StatusEffect.DurationConfig.BeginningOn == timelineSegmentStatusEffect.AbsoluteTime; }
	}

	public override bool IsVisible
	{
		get { return IsFade; }
	}

	public override void Start()
	{
		base.Start();
		BasicManager<BattleManager>.instance.timeline.TimeChanged += _icon.RefreshVisibility;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// The unsubscribe is skipped when the battle manager instance isn't valid, so teardown
		// never reaches into it.
		if(BasicManager<BattleManager>.IsInstanceValid)
			BasicManager<BattleManager>.instance.timeline.TimeChanged -= _icon.RefreshVisibility;
	}
}
