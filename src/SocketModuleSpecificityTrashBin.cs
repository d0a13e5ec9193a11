/*
 * Refuses modules carrying the configured starting-module status effect, showing an error on the
 * module when throwErrorMessage is true. Matching goes by status codes containing that config's
 * name.
 */
using UnityEngine;

public class SocketModuleSpecificityTrashBin : SocketModuleSpecificity
{
	[SerializeField]
	private StatusEffectConfig _statusStartingModule;

	public override bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		if (dragModule.StatusEffectBucket.HasStatusEffect(_statusStartingModule, checkForStatusEffectBase: false))
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-cannotbetrashed");
			}
			return false;
		}
		return true;
	}
}
