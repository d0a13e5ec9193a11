/*
 * Passes when a module's owner is neither a Backpack nor a StoreModular. An injected module is
 * preferred over the rackObject field. The type is marked obsolete, and Start logs a warning for
 * each instance.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("Condition is deprecated.", false)]
public class ConditionModuleNotInBackpack : Condition
{

	public Basic rackObject;

	public override void Start()
	{
		base.Start();
		Debug.LogWarning(this.gameObject + " has instance of deprecated condition ConditionModuleNotInBackpack");
	}

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		if (injectedObject)
			if (injectedObject is Module module)
			{
				return !(module.Owner() is Backpack) && !(module.Owner() is StoreModular);
			}
		
		// Used when no Module is injected. rackObject is expected to be a Module.
		return !((rackObject as Module).Owner() is Backpack) && !((rackObject as Module).Owner() is StoreModular);
	}
}
