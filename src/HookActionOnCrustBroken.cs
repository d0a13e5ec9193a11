/*
 * Ties the base hook to the crust-broken event for as long as the component is enabled, adding the
 * listener in OnEnable and removing it in OnDisable.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnCrustBroken : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onCrustBroken.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onCrustBroken.RemoveListener(Trigger);
	}
}
