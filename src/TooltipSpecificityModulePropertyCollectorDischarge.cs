/*
 * A module property specificity that hides its tooltip while the module has any of the cooldown,
 * out-of-order or volatile status effects. It hooks the tooltip's visibility refresh to each
 * status change of the module.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityUtils;

public class TooltipSpecificityModulePropertyCollectorDischarge : TooltipSpecificityModuleProperty
{
	[SerializeField] private StatusEffectConfig _statusEffectCooldown;
	[SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
	[SerializeField] private StatusEffectConfig _statusEffectVolatile;



	public override void Start()
	{
		base.Start();

		Module.StatusEffectBucket.statusChanged.AddListener(tooltip.RefreshVisibility);
	}



	public override bool IsVisible()
	{
		// The base rule is not consulted here; it returns true, so only the three status checks
		// decide.
		return
			!Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown) &&
			!Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder) &&
			!Module.StatusEffectBucket.HasStatusEffect(_statusEffectVolatile);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if ( Module != null )
		{
			Module.StatusEffectBucket.statusChanged.RemoveListener(tooltip.RefreshVisibility);
		}
	}
}
