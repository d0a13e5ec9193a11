using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes module-creation events to an inherited Trigger overload while the component is enabled.
/// </summary>
public class HookActionOnModuleCreation : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onModuleCreation.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onModuleCreation.RemoveListener(Trigger);
	}
}
