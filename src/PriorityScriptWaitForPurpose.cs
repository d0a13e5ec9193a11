/*
 * Holds a module back while an unstarted module not wired after it offers any of the listed
 * purposes. The purpose can come from that module's configuration or from one of its status
 * effects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PriorityScriptWaitForPurpose : PriorityScriptModule
{
	[SerializeField]
	private List<Purpose> _purposes = new List<Purpose>();

	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		return IsWaitingForSourceOfPurpose(firingSequence);
	}

	private bool IsWaitingForSourceOfPurpose(AbilitySequenceModularRackFire firingSequence)
	{
		// Status effects without a config are skipped by the truthiness check. With an empty
		// _purposes list, the intersections are always empty, so the module is never held back.
		return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredAfter().Contains(x)).Any((Module x) => x.Configuration.Purposes.Intersect(_purposes).Count() > 0 || x.StatusEffectBucket.StatusEffects.Any((StatusEffect a) => a.StatusEffectConfig && a.StatusEffectConfig.Purposes.Intersect(_purposes).Count() > 0));
	}
}
