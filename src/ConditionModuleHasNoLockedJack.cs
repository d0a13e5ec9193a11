/*
 * Passes for an injected Module in which no input or output jack has a lock config that says it
 * cannot be wired.
 */
using System.Linq;
using UnityEngine;

public class ConditionModuleHasNoLockedJack : Condition
{
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		// A missing object, or one that is not a Module, logs an error and fails.
		if (!injectedObject)
		{
			Debug.LogError("[ConditionModuleHasNoLockedJack] No injected target", this);
			return false;
		}

		if (injectedObject is Module module)
		{
			// A module with no jacks at all passes.
			return !module.inputJackConfig.Jacks.Any(x => x.lockConfig.CannotBeWired()) &&
			       !module.outputJackConfig.Jacks.Any(x => x.lockConfig.CannotBeWired());
		}
		Debug.LogError("[ConditionModuleHasNoLockedJack] " + injectedObject + " is of illegal type", this);
		return false;
	}
}
