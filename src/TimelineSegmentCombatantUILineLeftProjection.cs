/*
 * Tints the left connector line of a combatant segment where projected incoming grav inflictions
 * would move the combatant's turn. Each check compares the turn time computed with null
 * inflictions against the time computed with the projected ones. It marks the times in between,
 * open below and closed above. Projected-turn checks use only the latest projected turn time and
 * run before the upcoming-turn checks. colorBlack serves as both the guard color and the no-change
 * color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUILineLeftProjection : BasicIcon
{
	[SerializeField, FormerlySerializedAs("segment")]
	TimelineSegmentCombatant _segment;

	public Color colorBlack;
	public Color colorDecelerated;
	public Color colorAccelerated;

	public ICombatant Combatant
	{
		get { return _segment.Combatant; }
	}

	public CombatantTurnSystem TurnSystem
	{
		get { return Combatant.TurnSystem; }
	}

	public BattleTurn UpcomingTurn()
	{
		return TurnSystem.UpcomingTurn;
	}

	public int AbsoluteTime
	{
		get { return _segment.AbsoluteTime; }
	}

	protected BattleTurnTimeData EarliestProjectedTurnTime()
	{
		return TurnSystem.projectionConfig.ProjectedTurnTimeMinimum;
	}

	protected BattleTurnTimeData LatestProjectedTurnTime()
	{
		return TurnSystem.projectionConfig.ProjectedTurnTimeMaximum;
	}

	#region Logic State
	/// <summary>
	/// Delay window (unshifted, shifted] for the upcoming turn: 10 without inflictions and 13 with
	/// them give times 11 to 13.
	/// </summary>
	bool IsProjectedToBeDelayedOnUpcomingTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime > UpcomingTurn().TimeData.Time(true, true, null) &&
			   !(AbsoluteTime > UpcomingTurn().TimeData.Time(true, true, projectedIncomingGravInflictionsOnTimeline));
	}

	/// <summary>
	/// Acceleration window (shifted, unshifted]: 10 unshifted and 7 shifted give times 8 to 10.
	/// </summary>
	bool IsProjectedToBeAcceleratedOnUpcomingTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime <= UpcomingTurn().TimeData.Time(true, true, null) &&
			   AbsoluteTime > UpcomingTurn().TimeData.Time(true, true, projectedIncomingGravInflictionsOnTimeline);
	}

	/// <summary>
	/// Uses the same delay window, taken from the latest projected turn time.
	/// </summary>
	bool IsProjectedToBeDelayedOnProjectedTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime > LatestProjectedTurnTime().Time(true, true, null) &&
		       !(AbsoluteTime > LatestProjectedTurnTime().Time(true, true, projectedIncomingGravInflictionsOnTimeline));
	}

	bool IsProjectedToBeAcceleratedOnProjectedTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime <= LatestProjectedTurnTime().Time(true, true, null) &&
		       AbsoluteTime > LatestProjectedTurnTime().Time(true, true, projectedIncomingGravInflictionsOnTimeline);
	}

	#endregion

	public override void Start()
	{
		base.Start();

		_segment.RefreshColors += RefreshColor;

		RefreshColor();
	}

	protected void RefreshColor()
	{
		// Black when there is no battle or upcoming turn, the combatant isn't IInflictable, or it
		// has no projection. Past this guard, inflictable is always assigned.
		if (!BasicManager<BattleManager>.instance.CurrentBattle || !UpcomingTurn() || Combatant is not IInflictable inflictable || !inflictable.InflictionConfig.projection)
		{
			image.color = colorBlack;
			return;
		}

		// Fetched once and shared by all four checks below.
		IEnumerable<InflictionCharge> gravInflictions = inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);

		if(IsProjectedToBeDelayedOnProjectedTurn(gravInflictions))
			image.color = colorDecelerated;
		else if(IsProjectedToBeAcceleratedOnProjectedTurn(gravInflictions))
			image.color = colorAccelerated;
		else if(IsProjectedToBeDelayedOnUpcomingTurn(gravInflictions))
			image.color = colorDecelerated;
		else if(IsProjectedToBeAcceleratedOnUpcomingTurn(gravInflictions))
			image.color = colorAccelerated;
		else
			image.color = colorBlack;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		_segment.RefreshColors -= RefreshColor;
	}
}
