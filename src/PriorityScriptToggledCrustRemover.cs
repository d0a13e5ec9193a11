/*
 * Holds the crust remover back until unstarted modules that are self-encrusting but not yet
 * crusted have had their turn, so that their crust appears first.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptToggledCrustRemover : PriorityScriptModule
{
	[SerializeField]
	private StatusEffectConfig _statusEffectConfigCrust;

	[SerializeField]
	private StatusEffectConfig _statusEffectConfigSelfencrusting;

	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		return IsWaitingForCrustyModule(firingSequence);
	}

	private bool IsWaitingForCrustyModule(AbilitySequenceModularRackFire firingSequence)
	{
		// The exclusion covers every module wired after the remover, not just the next one. A
		// candidate needs the self-encrusting effect and must lack the crust effect; for example,
		// a module that already has both is not waited for.
		return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredAfter().Contains(x)).Any((Module x) => x.StatusEffectBucket.HasStatusEffect(_statusEffectConfigSelfencrusting) && !x.StatusEffectBucket.HasStatusEffect(_statusEffectConfigCrust));
	}
}
