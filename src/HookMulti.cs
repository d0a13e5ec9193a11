/*
 * Base for hooks that run a list of items against a sequence once its condition passes. Subclasses
 * wire events to one of the Trigger overloads. The parameterless overload takes the sequence
 * queue's current sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class HookMulti : Basic
{
	[FormerlySerializedAs("actionsToTrigger")]
	public List<Basic> sequencesToTrigger = new List<Basic>();

	public ConditionConfig conditionConfig;

	/// <summary>
	/// A sequence that fails its boolean conversion never triggers; otherwise conditionConfig
	/// decides.
	/// </summary>
	protected virtual bool ShouldTrigger(BasicSequence sequence)
	{
		if ((bool)sequence)
		{
			return conditionConfig.Met(sequence);
		}
		return false;
	}

	public virtual void Trigger()
	{
		Trigger(BasicManager<SequenceQueue>.instance.CurrentSequence);
	}

	public virtual void Trigger(BasicSequence sequence)
	{
		if (!ShouldTrigger(sequence))
		{
			return;
		}
		// Items run in list order. An Action that cannot execute is skipped, a sequence source is
		// queued as a sub-sequence, an ActionElement executes immediately, and anything else is
		// ignored.
		foreach (Basic item in sequencesToTrigger)
		{
			if (item is Action action && !action.CanBeExecuted(ActionFactuality.execution, sequence))
			{
				continue;
			}
			// This check comes before the ActionElement check, so an item that is both is queued
			// rather than executed.
			if (item is ISequenceSource iSequenceSource)
			{
				sequence.LogLine("HookMulti: " + base.name + " triggering " + item, LogType.status);
				iSequenceSource.QueueSubSequence(sequence);
				continue;
			}
			if (item is ActionElement actionElement)
			{
				sequence.LogLine("HookMulti: " + base.name + " executing " + item, LogType.status);
				actionElement.Execute(sequence);
			}
		}
	}
}
