/*
 * Runs the inherited hook behaviour whenever the hook manager raises its
 * beginning-of-firing-sequence event. It subscribes in Start, and on destroy it unsubscribes only
 * while the manager instance is still valid.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnBeginningOfFiringSequence : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onBeginningOfFiringSequence.AddListener(Trigger);
	}

	/// <summary>
	/// This typed overload gives the listener the event's AbilitySequenceModularRackFire signature
	/// and then passes the sequence to the base Trigger.
	/// </summary>
	public void Trigger(AbilitySequenceModularRackFire firingSequence)
	{
		base.Trigger(firingSequence);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onBeginningOfFiringSequence.RemoveListener(Trigger);
		}
	}
}
