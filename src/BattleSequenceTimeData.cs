using System;
using UnityEngine;

[Serializable]
public struct BattleSequenceTimeData
{
	//event is always created when time 0 is reached
	// event can be decelerated by forcing it to another turn, by deferring etc.
	// or accelerated by setting its time to a turn that has gone by

	public GravitonChargeConfig chargeConfig;

	public int minimumTime; // turn delay specified in inspector
	public int exhaustion; // number of times this passive / enemy ability has activated during battle

	public int orderBeforeSorting;
	public int orderAfterSorting;
	public bool orderChange; // is true when an equal order results in a swap

	/// <summary>
	/// Takes the larger of the two, so a negative exhaustion never lowers the time below
	/// minimumTime.
	/// </summary>
	public int OriginalTime()
	{
		return Mathf.Max(minimumTime, minimumTime + exhaustion);
	}

	public int Time()
	{
		// Never earlier than the current time; charges shift the time, e.g. minimum 3, exhaustion
		// 1, charge 2 gives 6 unless the clock is already past it.
		return Mathf.Max(BasicManager<BattleManager>.instance.timeline.CurrentTime, Mathf.Max(minimumTime, minimumTime + exhaustion + chargeConfig.CurrentChargeValue));
	}

	public int DistanceToTime(int otherTime)
	{
		return Time() - otherTime;
	}

	public bool IsDelayed()
	{
		return Time() > OriginalTime();
	}

	public bool IsAccelerated()
	{
		return Time() < OriginalTime();
	}

	public bool LostTurnOrderDelay()
	{
		// A larger order after sorting means the turn was pushed later among equal times.
		return orderAfterSorting > orderBeforeSorting;
	}

	public bool LostTurnOrderAcceleration()
	{
		return orderAfterSorting < orderBeforeSorting;
	}
}
