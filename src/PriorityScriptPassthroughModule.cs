/*
 * Holds a module back while any unstarted module in the sequence lists the serialized enhancer
 * type among its additional types. The primary type is not considered.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptPassthroughModule : PriorityScriptModule
{
	[SerializeField]
	private ModuleType _moduleTypeEnhancer;

	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		return IsWaitingForPassthroughEnhancer(firingSequence);
	}

	private bool IsWaitingForPassthroughEnhancer(AbilitySequenceModularRackFire firingSequence)
	{
		// The match uses AdditionalTypes.Contains only. If _moduleTypeEnhancer is unset, the scan
		// looks for an unset entry in that list.
		return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.AdditionalTypes.Contains(_moduleTypeEnhancer));
	}
}
