/*
 * Holds the repair kit back while any unstarted module in the sequence is malfunctioning or
 * overloaded, or uses the generator-overload configuration.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptToggledRepairKit : PriorityScriptModule
{
	[SerializeField]
	private StatusEffectConfig _statusEffectMalfunctioning;

	[SerializeField]
	private StatusEffectConfig _statusEffectOverload;

	[SerializeField]
	private ModuleConfiguration _generatorOverloadConfig;

	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		return IsWaitingForDisablingModule(firingSequence);
	}

	private bool IsWaitingForDisablingModule(AbilitySequenceModularRackFire firingSequence)
	{
		// The configuration is compared by reference equality, and the status effects are looked
		// up by their config objects. Any one of the three conditions on a single module is
		// enough.
		return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.StatusEffectBucket.HasStatusEffect(_statusEffectMalfunctioning) || x.StatusEffectBucket.HasStatusEffect(_statusEffectOverload) || x.Configuration == _generatorOverloadConfig);
	}
}
