/*
 * Colors the right connector line of one combatant segment by where its AbsoluteTime falls against
 * the combatant's upcoming turn, its projected turn range and any stasis. Each Is* check tests one
 * window of times, and RefreshColor, driven by RefreshColors, paints the first match. Windows are
 * closed below and open above, so whole-number bounds cover the left line's times shifted down by
 * one.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUILineRight : BasicIcon
{
	[SerializeField, FormerlySerializedAs("segment")]
	TimelineSegmentCombatant _segment;

	[SerializeField]
	StatusEffectConfig _statusEffectStasis;

	[SerializeField, FormerlySerializedAs("colorBlack")]
	Color _colorBlack;
	[SerializeField, FormerlySerializedAs("colorRegular")]
	Color _colorRegular;
	[SerializeField, FormerlySerializedAs("colorExhausted")]
	Color _colorExhausted;
	[SerializeField, FormerlySerializedAs("colorDecelerated")]
	Color _colorDecelerated;
	[SerializeField, FormerlySerializedAs("colorAccelerated")]
	Color _colorAccelerated;
	[SerializeField, FormerlySerializedAs("colorStasis")]
	Color _colorStasis;

	public ICombatant Combatant
	{
		get { return _segment.Combatant; }
	}

	public CombatantTurnSystem TurnSystem
	{
		get { return Combatant.TurnSystem; }
	}

	public BattleTurn UpcomingTurn
	{
		get { return TurnSystem.UpcomingTurn; }
	}

	public int AbsoluteTime
	{
		get { return _segment.AbsoluteTime; }
	}

	protected BattleTurnTimeData EarliestProjectedTurnTime
	{
		get { return TurnSystem.projectionConfig.ProjectedTurnTimeMinimum; }
	}

	protected BattleTurnTimeData LatestProjectedTurnTime
	{
		get { return TurnSystem.projectionConfig.ProjectedTurnTimeMaximum; }
	}

	#region Logic State
	/// <summary>
	/// True for AbsoluteTime in [Time(true, true), Time(true, false)) of the upcoming turn. Bounds
	/// 7 and 10 give times 7 to 9, where the left line gives 8 to 10.
	/// </summary>
	protected bool IsAcceleratedOnUpcomingTurn()
	{
		return AbsoluteTime < UpcomingTurn.TimeData.Time(true, false, null) &&
		       !(AbsoluteTime < UpcomingTurn.TimeData.Time(true, true, null));
	}

	/// <summary>
	/// This is the mirror window [Time(true, false), Time(true, true)); values 10 and 13 give times
	/// 10 to 12. It can never overlap the accelerated window for the same pair.
	/// </summary>
	protected bool IsDelayedOnUpcomingTurn()
	{
		return AbsoluteTime >= UpcomingTurn.TimeData.Time(true, false, null) &&
		       AbsoluteTime < UpcomingTurn.TimeData.Time(true, true, null);
	}

	/// <summary>
	/// Counts stasis from the upcoming turn's Time(true, true) value T over the stasis effect's
	/// RemainingDuration R. The window is [T − R, T) while time ticks backwards and [T, T + R)
	/// otherwise. With T = 10 and R = 3 that gives 7 to 9 or 10 to 12. The result is false without
	/// status effects or without stasis.
	/// </summary>
	protected bool IsInStasis()
	{
		if (BasicManager<BattleManager>.instance.CurrentBattleSequence &&
		    BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards())
		{
			if (Combatant is IHasStatusEffects statusEffectable)
			{
				if (statusEffectable.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false))
					// ReSharper disable once PossibleNullReferenceException
					return AbsoluteTime < UpcomingTurn.TimeData.Time(true, true, null) && !(AbsoluteTime < UpcomingTurn.TimeData.Time(true, true, null) - statusEffectable.StatusEffectBucket.GetStatusEffect(_statusEffectStasis).DurationConfig.RemainingDuration);
			}
		}
		else
		{
			if (Combatant is IHasStatusEffects statusEffectable)
			{
				if (statusEffectable.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false))
					return AbsoluteTime >= UpcomingTurn.TimeData.Time(true, true, null) && AbsoluteTime < UpcomingTurn.TimeData.Time(true, true, null) + statusEffectable.StatusEffectBucket.GetStatusEffect(_statusEffectStasis).DurationConfig.RemainingDuration;
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same window shape as the upcoming-turn checks, measured against the earliest
	/// projected turn time.
	/// </summary>
	protected bool IsDelayedOnProjectedTurn()
	{
		return AbsoluteTime >= EarliestProjectedTurnTime.Time(true, false, null) &&
		       AbsoluteTime < EarliestProjectedTurnTime.Time(true, true, null);
	}

	protected bool IsAcceleratedOnProjectedTurn()
	{
		return AbsoluteTime < EarliestProjectedTurnTime.Time(true, false, null) &&
		       !(AbsoluteTime < EarliestProjectedTurnTime.Time(true, true, null));
	}

	/// <summary>
	/// Spans [earliest, latest) of the projected turn times; values 12 and 15 give times 12 to 14.
	/// </summary>
	protected bool IsExhaustedOnProjectedTurn()
	{
		return AbsoluteTime >= EarliestProjectedTurnTime.Time(true, true, null) && AbsoluteTime < LatestProjectedTurnTime.Time(true, true, null);
	}
	#endregion

	public override void Start()
	{
		base.Start();

		_segment.RefreshColors += RefreshColor;

		// Paints once right away, so the line has a color before RefreshColors first fires.
		RefreshColor();
	}
	protected void RefreshColor()
	{
		// Black when there is no battle sequence or upcoming turn, or when this segment or the
		// next one is beyond existence. The pattern fails if GetSegment returns null or a
		// different segment type.
		if (BasicManager<BattleManager>.instance.CurrentBattleSequence == null || !UpcomingTurn || _segment.IsBeyondExistence || _segment.timeline.GetSegment(AbsoluteTime + 1) is TimelineSegmentCombatant { IsBeyondExistence: true })
			image.color = _colorBlack;
		else if (IsInStasis())
			image.color = _colorStasis;
		else if (IsDelayedOnProjectedTurn())
			image.color = _colorDecelerated;
		else if (IsAcceleratedOnProjectedTurn())
			image.color = _colorAccelerated;
		else if (IsExhaustedOnProjectedTurn())
			image.color = _colorExhausted;
		else if (IsDelayedOnUpcomingTurn())
			image.color = _colorDecelerated;
		else if (IsAcceleratedOnUpcomingTurn())
			image.color = _colorAccelerated;
		else
			image.color = _colorRegular;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		_segment.RefreshColors -= RefreshColor;
	}
}
