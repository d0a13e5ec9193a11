/*
 * Shows a marker on a combatant segment when the time step at that segment's time reports global
 * plasma dissipation for the combatant, given the currently projected targeted inflictions.
 * Visibility and tint are both recomputed only when the segment raises RefreshThreatMarkers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineSegmentCombatantUIHasGlobalPlasmaDissipation : IconSpecificity
{
	[SerializeField]
	TimelineSegmentCombatant _segment;

	[SerializeField] Color colorNoTurn;
	[SerializeField] Color colorHasTurn;

	protected ICombatant Combatant
	{
		get { return _segment.Combatant; }
	}

	TimeStep TimeStep
	{
		get { return BasicManager<BattleManager>.instance.timeline.GetTimeStep(_segment.AbsoluteTime); }
	}

	public override bool IsVisible
	{
		get { return HasGlobalPlasmaDissipation(); }
	}

	bool HasGlobalPlasmaDissipation()
	{
		// Cast is lazy, so items are converted only as HasGlobalPlasmaDissipation enumerates them.
		// Any item that isn't an InflictionCharge throws InvalidCastException at that point.
		return
			TimeStep.globalThreatConfig.HasGlobalPlasmaDissipation(Combatant, true,
				BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictions.Cast<InflictionCharge>());
	}

	public override void Start()
	{
		base.Start();

		_segment.RefreshThreatMarkers.AddListener(_icon.RefreshVisibility);
		_segment.RefreshThreatMarkers.AddListener(RefreshColor);
	}

	/// <summary>
	/// The tint depends only on whether this segment holds the combatant's turn.
	/// </summary>
	protected void RefreshColor()
	{
		if (_segment.HasTurn)
			_icon.image.color = colorHasTurn;
		else
			_icon.image.color = colorNoTurn;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		_segment.RefreshThreatMarkers.RemoveListener(_icon.RefreshVisibility);
		_segment.RefreshThreatMarkers.RemoveListener(RefreshColor);
	}
}
