/*
 * Passes when a module's owner is a PlayerCharacter. The module is taken from moduleReference, as
 * a Module or as a resolved reference, or else from the injected object.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ConditionModuleInPlayerCharacterRack : Condition
{

	public Basic moduleReference;

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		if (moduleReference)
		{
			if (moduleReference is Module reference)
			{
				return (reference.Owner() is PlayerCharacter);
			}

			if (moduleReference is IObjectReference)
			{
				// The resolved object is expected to be a Module.
				return (((moduleReference as IObjectReference).GetReference(sequence) as Module).Owner() is PlayerCharacter);
			}
			Debug.LogWarning("[ConditionModuleInBackpack] Module reference is neither a module nor an ObjectReference");
			return false;
		}

		// An injected object that is not a module ends at the warning below and fails.
		if (injectedObject)
			if (injectedObject is Module module)
			{
				return module.Owner() is PlayerCharacter;
			}
		
		Debug.LogWarning("[ConditionModuleInBackpack] Has Neither injected nor referenced target");
		return false;
	}
}
