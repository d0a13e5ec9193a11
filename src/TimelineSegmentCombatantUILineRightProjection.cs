/*
 * Tints the right connector line of a combatant segment where projected incoming grav inflictions
 * would move the combatant's turn. Each check compares the turn time computed with null
 * inflictions against the time computed with the projected ones. It marks the times between them,
 * closed below and open above. Projected-turn checks use only the latest projected turn time and
 * take priority over upcoming-turn checks. colorBlack serves as both the guard color and the
 * no-change color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUILineRightProjection : BasicIcon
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
	/// Acceleration window [shifted, unshifted): 10 unshifted and 7 shifted give times 7 to 9.
	/// </summary>
	bool IsProjectedToBeAcceleratedOnUpcomingTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime < UpcomingTurn().TimeData.Time(true, true, null) &&
		       !(AbsoluteTime < UpcomingTurn().TimeData.Time(true, true, projectedIncomingGravInflictionsOnTimeline));
	}

	/// <summary>
	/// Delay window [unshifted, shifted): 10 unshifted and 13 shifted give times 10 to 12.
	/// </summary>
	bool IsProjectedToBeDelayedOnUpcomingTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime >= UpcomingTurn().TimeData.Time(true, true, null) &&
		       AbsoluteTime < UpcomingTurn().TimeData.Time(true, true, projectedIncomingGravInflictionsOnTimeline);
	}

	/// <summary>
	/// Uses the same delay window, taken from the latest projected turn time.
	/// </summary>
	bool IsProjectedToBeDelayedOnProjectedTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime >= LatestProjectedTurnTime().Time(true, true, null) && AbsoluteTime < LatestProjectedTurnTime().Time(true, true, projectedIncomingGravInflictionsOnTimeline);
	}

	bool IsProjectedToBeAcceleratedOnProjectedTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
	{
		return AbsoluteTime < LatestProjectedTurnTime().Time(true, true, null) && !(AbsoluteTime < LatestProjectedTurnTime().Time(true, true, projectedIncomingGravInflictionsOnTimeline));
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
		// Black without a battle sequence, an upcoming turn, an IInflictable combatant or a
		// projection. Past this guard, inflictable is always assigned.
		if (BasicManager<BattleManager>.instance.CurrentBattleSequence == null || !UpcomingTurn() || Combatant is not IInflictable inflictable || !inflictable.InflictionConfig.projection)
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
