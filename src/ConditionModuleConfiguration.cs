/*
 * Checks whether a module's configuration is in the allowed list. The module comes from
 * optionalTargetReference when that is set, and otherwise from the injected object.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class ConditionModuleConfiguration : Condition
{

	[SerializeField]
	private Basic optionalTargetReference;

	[SerializeField]
	private List<ModuleConfiguration> _moduleConfigurations = new List<ModuleConfiguration>();

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		Module module = null;

		// A set reference that is not an IObjectReference is rejected. It does not fall back to
		// the injected module.
		if (optionalTargetReference is IObjectReference reference)
		{
			module = reference.GetReference(sequence) as Module;
		}
		else if (optionalTargetReference)
		{
			Debug.LogError(ToString() + ": has neither injected nor referenced module", this);
			return false;
		}
		else if (injectedObject is Module injectedModule)
		{
			module = injectedModule;
		}
		else
		{
			Debug.LogError(ToString() + ": has neither injected nor referenced module", this);
			return false;
		}

		// The resolved object is expected to be a Module. Its Configuration is looked up with
		// Contains on the list.
		return _moduleConfigurations.Contains(module.Configuration);
	}
}
