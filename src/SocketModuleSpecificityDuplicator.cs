/*
 * Refuses any module carrying the configured salvaged status effect, optionally showing an error
 * on it. Matching goes by status codes that contain the effect config's name.
 */
using UnityEngine;

public class SocketModuleSpecificityDuplicator : SocketModuleSpecificity
{
	[SerializeField]
	private StatusEffectConfig _statusModuleSalvaged;

	public override bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		if (dragModule.StatusEffectBucket.HasStatusEffect(_statusModuleSalvaged, checkForStatusEffectBase: false))
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-notduplicable");
			}
			return false;
		}
		return true;
	}
}
