/*
 * Refuses modules flagged as not salvageable or carrying the starting-module lock status, showing
 * an error on the module when asked.
 */
using UnityEngine;

public class SocketModuleSpecificitySalvage : SocketModuleSpecificity
{
	public override bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		if (dragModule.ModuleSettings.CannotBeSalvaged | dragModule.StatusEffectBucket.HasStatusEffect("status-modulelock-startingmodule"))
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-cannotbesalvaged");
			}
			return false;
		}
		return true;
	}
}
