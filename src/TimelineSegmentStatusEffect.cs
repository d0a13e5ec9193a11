/*
 * Status-effect timeline segment holding its two line references. Both accessors use as, so each
 * returns null for any other type.
 */
using UnityEngine;

public class TimelineSegmentStatusEffect : TimelineSegment
{
	public TimelineSegmentStatusEffectLineLeft lineLeft;
	public TimelineSegmentStatusEffectLineRight lineRight;

	public StatusEffect StatusEffect()
	{
		return timeline.RepresentedObject as StatusEffect;
	}

	public TimelineStatusEffect TimelineStatusEffect()
	{
		return timeline as TimelineStatusEffect;
	}
}
