/*
 * Passes for an injected Module with at least one output jack. A missing object, or one that is
 * not a Module, logs an error and fails.
 */
using System.Linq;
using UnityEngine;

public class ConditionModuleHasOutputJack : Condition
{
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		if (!injectedObject)
		{
			Debug.LogError("[ConditionModuleHasNoLockedJack] No injected target", this);
			return false;
		}

		if (injectedObject is Module module)
		{
			return module.outputJackConfig.Jacks.Count() > 0;
		}
		Debug.LogError("[ConditionModuleHasNoLockedJack] " + injectedObject + " is of illegal type", this);
		return false;
	}
}
