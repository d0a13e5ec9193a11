/*
 * Fires an inherited Trigger overload each time a time step ends; it listens from Start until
 * destroy while the manager is valid.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnEndOfTimeStep : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onEndOfTimeStep.AddListener(Trigger);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onEndOfTimeStep.RemoveListener(Trigger);
		}
	}
}
