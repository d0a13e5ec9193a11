using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes plasma-creation events to an inherited Trigger overload while the component is enabled.
/// </summary>
public class HookActionOnPlasmaCreation : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onPlasmaCreation.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onPlasmaCreation.RemoveListener(Trigger);
	}
}
