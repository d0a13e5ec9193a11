using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes sensor-trigger events to an inherited Trigger overload while the component is enabled.
/// </summary>
public class HookActionOnSensorTrigger : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onSensorTrigger.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onSensorTrigger.RemoveListener(Trigger);
	}
}
