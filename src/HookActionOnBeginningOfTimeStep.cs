/*
 * Fires an inherited Trigger overload matching the event each time the hook manager signals the
 * start of a time step; the listener is added in Start and removed on destroy if the manager still
 * exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnBeginningOfTimeStep : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onBeginningOfTimeStep.AddListener(Trigger);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onBeginningOfTimeStep.RemoveListener(Trigger);
		}
	}
}
