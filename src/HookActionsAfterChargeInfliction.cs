using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the HookMulti list after charge is inflicted on the assigned config while this component is
/// enabled.
/// </summary>
public class HookActionsAfterChargeInfliction : HookMulti
{
	public GravitonChargeConfig chargeConfig;

	protected override void OnEnable()
	{
		base.OnEnable();
		chargeConfig.AfterChargeInfliction.AddListener(Trigger);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		chargeConfig.AfterChargeInfliction.RemoveListener(Trigger);
	}
}
