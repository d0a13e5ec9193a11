/*
 * A module property specificity for toggle abilities. It hides its tooltip while the module has
 * the cooldown or out-of-order status effect, and hooks the tooltip's visibility refresh to status
 * changes.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityUtils;

public class TooltipSpecificityModulePropertyToggled : TooltipSpecificityModuleProperty
{
    [SerializeField] private StatusEffectConfig _statusEffectCooldown;
	[SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;

	/// <summary>
	/// Null when the module's ability has no toggle. IsToggledOn then throws, because it casts the
	/// same way.
	/// </summary>
	public ModuleAbilityWithToggle ModuleAbilityWithToggle => Module.ModuleAbility as ModuleAbilityWithToggle;



	public bool IsToggledOn()
	{
		return (Module.ModuleAbility as ModuleAbilityWithToggle).IsToggledOn;
	}

	public override bool IsVisible()
	{
		return !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown) && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder);
	}



	public override void Start()
	{
		base.Start();

		Module.StatusEffectBucket.statusChanged.AddListener(tooltip.RefreshVisibility);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if ( Module )
		{
			Module.StatusEffectBucket.statusChanged.RemoveListener(tooltip.RefreshVisibility);
		}
	}
}
