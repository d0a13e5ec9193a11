/*
 * Represents one slot on a timeline, placed at a fixed offset from the timeline's current time. It
 * asks the current battle's turn system which turns fall on its absolute time, and it finds
 * combatants whose projected turn window contains that time. While a target query runs, it reports
 * whether it is a possible or marked target. Clicking it records it as the query's targeted time
 * step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeStep : Basic, IRepresentable, ITargetable, IClickable
{
	[SerializeField]
	protected RepresentationConfig representationConfig;

	public Timeline timeline;

	/// <summary>
	/// Offset from the timeline's current time. For example, current time 10 and offset 3 give
	/// absolute time 13.
	/// </summary>
	public int timeDifference;

	public TimeStepGlobalThreatConfig globalThreatConfig;

	public List<BattleTurn> upcomingTurnsOnTimeStep = new List<BattleTurn>();

	public RepresentationConfig RepresentationConfig => representationConfig;

	public int AbsoluteTime()
	{
		return timeline.CurrentTime + timeDifference;
	}

	public IEnumerable<BattleTurn> GetUpcomingTurnsOnTimeStep(IEnumerable<InflictionCharge> projectedInflictions = null)
	{
		// With no current battle, an empty list is returned.
		if ((bool)BasicManager<BattleManager>.instance.CurrentBattle)
		{
			return BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.GetUpcomingTurnsOnAbsoluteTime(AbsoluteTime(), projectedInflictions);
		}
		return new List<BattleTurn>();
	}

	public IEnumerable<ICombatant> CombatantsWithTurnsOnTimeStep(IEnumerable<InflictionCharge> projectedInflictions = null)
	{
		return from x in GetUpcomingTurnsOnTimeStep(projectedInflictions)
			select x.Combatant;
	}

	/// <summary>
	/// Requires a current battle. A combatant is included when the absolute time lies within its
	/// projected minimum and maximum, both inclusive. A window of 12 to 15 includes a step at 13.
	/// </summary>
	public IEnumerable<ICombatant> CombatantsWithProjectedTurnsOnTimeStep(IEnumerable<InflictionCharge> projectedInflictions = null)
	{
		return from x in BasicManager<BattleManager>.instance.CurrentBattle.Combatants(true)
			where AbsoluteTime() >= x.TurnSystem.projectionConfig.ProjectedTurnTimeMinimum.Time(addAbilityExhaustion: true, addCurrentGravCharge: true, projectedInflictions) && AbsoluteTime() <= x.TurnSystem.projectionConfig.ProjectedTurnTimeMaximum.Time(addAbilityExhaustion: true, addCurrentGravCharge: true, projectedInflictions)
			select x;
	}

	public virtual bool IsPossibleTargetOfTargetQuery()
	{
		// True only while the current sequence is an unfinished QueryTarget and either has no
		// target query source or is not auto-targeting. In that case membership in PossibleTargets
		// decides.
		if ((bool)BasicManager<SequenceQueue>.instance.CurrentSequence && BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget queryTarget && !queryTarget.HasSelected && (!queryTarget.TargetQuerySource || !queryTarget.autoTargeting))
		{
			return queryTarget.PossibleTargets.Contains(this);
		}
		return false;
	}

	public virtual bool IsMarkedTargetOfCurrentTargetQuery()
	{
		if (IsPossibleTargetOfTargetQuery() && (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget == this && !(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).HasSelected)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Records this step on the current query only when it is a possible target.
	/// </summary>
	public void Click()
	{
		if (IsPossibleTargetOfTargetQuery())
		{
			(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetTimeStep).TargetedTimeStep = this;
		}
	}
}
