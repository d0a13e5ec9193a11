/*
 * Serializable settings for a module socket: drag and drop flags, ownership and negotiation
 * requirements, and two optional exclusivity lists that narrow which modules fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SocketModuleInteractivity
{
	[UnityEngine.Serialization.FormerlySerializedAs("dragForbidden")]
	public bool DragForbidden;

	[UnityEngine.Serialization.FormerlySerializedAs("dropForbidden")]
	public bool DropForbidden;

	[UnityEngine.Serialization.FormerlySerializedAs("onlyAcceptsNegotiableModules")]
	public bool OnlyAcceptsNegotiableModules;

	[UnityEngine.Serialization.FormerlySerializedAs("onlyAcceptsPlayerOwnedModules")]
	public bool OnlyAcceptsPlayerOwnedModules;

	[SerializeField]
	private List<ModuleConfiguration> _moduleCodeExclusivities = new List<ModuleConfiguration>();

	[SerializeField]
	private List<ModuleType> _moduleTypeExclusivities = new List<ModuleType>();

	public bool AcceptsModuleCode(Module module)
	{
		// An empty list means no restriction by configuration.
		if (_moduleCodeExclusivities.Count == 0)
		{
			return true;
		}
		return _moduleCodeExclusivities.Any((ModuleConfiguration x) => x == module.Configuration);
	}

	public bool AcceptsModuleType(Module module)
	{
		if (_moduleTypeExclusivities.Count == 0)
		{
			return true;
		}
		// Accepts when any listed type equals the module's primary type or one of its additional
		// types, and an empty list accepts everything.
		return _moduleTypeExclusivities.Intersect(module.Configuration.AdditionalTypes.Append(module.Configuration.PrimaryType)).Count() > 0;
	}
}
