/*
 * Checks whether a module scores at least as high as every module on its own rack. The score is
 * treasure class level plus rarity, with the rarity capped at 2.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ConditionModuleIsMostValuableOnRack : Condition
{
	public Basic targetReference;
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		Module targetedModule = null;
		// The reference comes before the injected object. A Module is used directly, an
		// IObjectReference is resolved, and anything else fails.
		if (targetReference)
		{
			if (targetReference is Module reference)
			{
				targetedModule = reference;
			}
			else if (targetReference is IObjectReference)
			{
				targetedModule = (targetReference as IObjectReference).GetReference(sequence) as Module;
			}
			else
			{
				Debug.LogWarning("[ConditionModuleInBackpack] Module reference is neither a module nor an IObjectReference");
				return false;
			}

		}
		else if (injectedObject && injectedObject is Module module)
		{
			targetedModule = module;
		}
		else
		{
			Debug.LogWarning("[ConditionModuleInBackpack] Has Neither injected nor referenced target");
			return false;
		}


		{
			// Ties count as most valuable. The module must be placed in a rack so that
			// SocketPlacement.Rack can be read.
			return ModuleValue(targetedModule) ==
			       targetedModule.SocketPlacement.Rack.Modules.Max(x => ModuleValue(x));
		}

	}

	/// <summary>
	/// Example: level 2 with rarity value 1 scores 3; with rarity 5, the cap gives 2 + 2 = 4.
	/// </summary>
	public int ModuleValue(Module module)
	{
		return module.ModuleTrading.TreasureClassLevel + Mathf.Min(2, (int)module.ModuleTrading.Rarity);
	}
}
