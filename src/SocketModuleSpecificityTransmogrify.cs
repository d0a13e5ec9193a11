/*
 * Refuses modules whose settings mark them as not transmogrifiable, showing an error on the module
 * when throwErrorMessage is true.
 */
using UnityEngine;

public class SocketModuleSpecificityTransmogrify : SocketModuleSpecificity
{
	public override bool AcceptsModule(Module dragModule, bool throwErrorMessage)
	{
		if (dragModule.ModuleSettings.CannotBeTransmogrified)
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-nottransmogrifiable");
			}
			return false;
		}
		return true;
	}
}
