/*
 * Colors the left connector line of one combatant segment by where its AbsoluteTime falls against
 * the combatant's upcoming turn, its projected turn range and any stasis. Each Is* check tests one
 * window of times. RefreshColor is driven by the segment's RefreshColors event and paints the
 * first match. Windows here are open below and closed above.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUILineLeft : BasicIcon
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
	/// True for AbsoluteTime in (Time(true, true), Time(true, false)] of the upcoming turn. The
	/// window is empty unless Time(true, true) is the smaller value; bounds 7 and 10 give times 8
	/// to 10.
	/// </summary>
	protected bool IsAcceleratedOnUpcomingTurn()
	{
		return AbsoluteTime <= UpcomingTurn.TimeData.Time(true, false, null) &&
		       AbsoluteTime > UpcomingTurn.TimeData.Time(true, true, null);
	}

	/// <summary>
	/// This is the mirror window (Time(true, false), Time(true, true)]; values 10 and 13 give times
	/// 11 to 13. It can never overlap the accelerated window for the same pair.
	/// </summary>
	protected bool IsDelayedOnUpcomingTurn()
	{
		return AbsoluteTime > UpcomingTurn.TimeData.Time(true, false, null) &&
		       !(AbsoluteTime > UpcomingTurn.TimeData.Time(true, true, null));
	}

	/// <summary>
	/// Counts stasis from the upcoming turn's Time(true, true) value T over the stasis effect's
	/// RemainingDuration R. The window is (T − R, T] while time ticks backwards and (T, T + R]
	/// otherwise. With T = 10 and R = 3 that gives 8 to 10 or 11 to 13. The result is false when
	/// the combatant has no status effects or lacks stasis.
	/// </summary>
	protected bool IsInStasis()
	{
		if (BasicManager<BattleManager>.instance.CurrentBattleSequence &&
			BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards())
		{
			if (Combatant is IHasStatusEffects statusEffectable)
			{
				if (statusEffectable.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false))
					return AbsoluteTime <= UpcomingTurn.TimeData.Time(true, true, null) && AbsoluteTime >
						UpcomingTurn.TimeData.Time(true, true, null) - statusEffectable.StatusEffectBucket.GetStatusEffect(
							_statusEffectStasis).DurationConfig.RemainingDuration;
			}
		}
		else
		{
			if (Combatant is IHasStatusEffects statusEffectable)
			{
				if (statusEffectable.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false))
					return AbsoluteTime > UpcomingTurn.TimeData.Time(true, true, null) && !(AbsoluteTime > UpcomingTurn.TimeData.Time(true, true, null) + statusEffectable.StatusEffectBucket.GetStatusEffect(_statusEffectStasis).DurationConfig.RemainingDuration);
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same window shape as the upcoming-turn checks, measured against the earliest
	/// projected turn time instead.
	/// </summary>
	protected bool IsDelayedOnProjectedTurn()
	{
		return AbsoluteTime > EarliestProjectedTurnTime.Time(true, false, null) &&
		       !(AbsoluteTime > EarliestProjectedTurnTime.Time(true, true, null));
	}

	protected bool IsAcceleratedOnProjectedTurn()
	{
		return AbsoluteTime <= EarliestProjectedTurnTime.Time(true, false, null) &&
		       AbsoluteTime > EarliestProjectedTurnTime.Time(true, true, null);
	}

	/// <summary>
	/// Spans (earliest, latest] of the projected turn times; values 12 and 15 give times 13 to 15.
	/// </summary>
	protected bool IsExhaustedOnProjectedTurn()
	{
		return AbsoluteTime > EarliestProjectedTurnTime.Time(true, true, null) && !(AbsoluteTime > LatestProjectedTurnTime.Time(true, true, null));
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
		// Black wins when there is no battle or upcoming turn, or when this segment or the
		// previous one is beyond existence. The pattern is false if GetSegment returns null or a
		// different segment type.
		if (!BasicManager<BattleManager>.instance.CurrentBattle || !UpcomingTurn || _segment.IsBeyondExistence || _segment.timeline.GetSegment(AbsoluteTime - 1) is TimelineSegmentCombatant { IsBeyondExistence: true })
		{
			image.color = _colorBlack;
			return;
		}
		// The first match wins: stasis, then the projected-turn windows, then the upcoming-turn
		// windows. A time inside both kinds of window therefore takes the projected color.
		if(IsInStasis())
			image.color = _colorStasis;
		else if(IsDelayedOnProjectedTurn())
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
