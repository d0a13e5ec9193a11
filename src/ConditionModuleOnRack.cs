/*
 * Tests whether a module sits on a given rack. The rack is always resolved from _rackReference.
 * The module comes from optionalModuleReference or, when that is unset, from the injected object.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class ConditionModuleOnRack : Condition
{
	[FormerlySerializedAs("rackReference")] [SerializeField]
	private Basic _rackReference;

	[FormerlySerializedAs("moduleReference")] [SerializeField]
	private Basic optionalModuleReference;

	/// <summary>
	/// Both resolvers expect IObjectReference fields and cast the result with "as", so a result of
	/// the wrong type becomes null.
	/// </summary>
	private Module GetReferencedModule(BasicSequence sequence)
	{
		return (optionalModuleReference as IObjectReference).GetReference(sequence) as Module;
	}

	private ModuleRack GetReferencedRack(BasicSequence sequence)
	{
		return (_rackReference as IObjectReference).GetReference(sequence) as ModuleRack;
	}

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		if (optionalModuleReference && _rackReference)
			return GetReferencedModule(sequence).SocketPlacement.Rack == GetReferencedRack(sequence);
		
		// With no rack reference neither branch runs, so the error path is taken.
		if (!optionalModuleReference && _rackReference)
			if (injectedObject is Module module)
				return module.SocketPlacement.Rack == GetReferencedRack(sequence);

		Debug.LogError(this + ": has neither injected nor referenced target");
		return false;
	}
}
