using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Listens to the might-raise event while enabled and passes it to an inherited Trigger overload.
/// </summary>
public class HookActionOnMightRaise : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onMightRaise.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onMightRaise.RemoveListener(Trigger);
	}
}
