using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes shield-dissipation events to an inherited Trigger overload while the component is
/// enabled.
/// </summary>
public class HookActionOnShieldDissipation : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onShieldDissipation.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onShieldDissipation.RemoveListener(Trigger);
	}
}
