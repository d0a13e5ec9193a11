/*
 * Resolves a configured reference to a GravitonChargeConfig once in Start and listens to that
 * config's after-infliction event. Resolution follows IObjectReference links until it reaches a
 * charge holder or the config itself. On destroy the listener is removed only if a config was
 * found.
 */
using UnityEngine;

public class HookActionOnChargeValueChanged : Hook
{
	public Basic chargeConfigReference;

	private GravitonChargeConfig _targetChargeConfig;

	public override void Start()
	{
		base.Start();
		Basic basic = chargeConfigReference;
		// Walks the reference chain. A null or non-reference value breaks out, so the checks below
		// see either a usable target or something that is logged as an error.
		while (!(basic is IHasChargeConfig) && !(basic is GravitonChargeConfig))
		{
			if (!(basic is IObjectReference objectReference))
			{
				break;
			}
			basic = objectReference.GetReference();
		}
		// Either error path returns early, so _targetChargeConfig stays null and no listener is
		// added.
		if ((bool)basic)
		{
			if (basic is GravitonChargeConfig gravitonChargeConfig)
			{
				_targetChargeConfig = gravitonChargeConfig;
			}
			else if (basic is IHasChargeConfig hasChargeConfig)
			{
				_targetChargeConfig = hasChargeConfig.ChargeConfig;
			}
			else
			{
				Debug.LogError("[HookActionOnChargeValueChanged] Charge source target of " + basic.Code + " does not implement IChargeReference", this);
				return;
			}
		}
		else
		{
			Debug.LogError("Target is null", this);
			return;
		}
		_targetChargeConfig.AfterChargeInfliction.AddListener(Trigger);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		GravitonChargeConfig targetChargeConfig = _targetChargeConfig;
		if (targetChargeConfig != null)
		{
			targetChargeConfig.AfterChargeInfliction.RemoveListener(Trigger);
		}
	}
}
