/*
 * Resolves the module rack of a rack owner. rackOwnerReference is either an IHasModuleRack or a
 * reference that resolves to one in one step. GetReference checks for a missing owner and then a
 * missing rack before returning the owner's ModuleRack. Projected resolution uses the same path.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceModuleRackFromIHasModuleRack : Basic, IObjectReference
{
    [InspectorName("RackOwner Reference")]
    public Basic rackOwnerReference;

    /// <summary>
    /// sequence defaults to null so that callers without sequence context can query the owner.
    /// </summary>
    public IHasModuleRack RackOwner(BasicSequence sequence = null)
    {
        if (rackOwnerReference is IHasModuleRack) return rackOwnerReference as IHasModuleRack;

        if (rackOwnerReference as IObjectReference != null)
            return (rackOwnerReference as IObjectReference).GetReference(sequence) as IHasModuleRack;

        Debug.LogError("[ReferenceModuleRackFromIHasModuleRack] Illegal target type", this);
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        // RackOwner is called up to four times per GetReference, and the reference is re-resolved
        // on each call.
        if (RackOwner(sequence) == null)
        {
            Debug.LogError("[ReferenceModuleRackFromIHasModuleRack] No target", this);
            return null;
        }

        // Unity's bool test, so a destroyed rack also counts as missing.
        if (!RackOwner(sequence).ModuleRack)
        {
            Debug.LogError("[ReferenceModuleRackFromIHasModuleRack] " + RackOwner(sequence) + " knows no rack", this);
            return null;
        }

        return RackOwner(sequence).ModuleRack;
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // Returns an empty list when no rack resolves.
        if (GetReference(sequence)) return new List<Basic> { GetReference(sequence) };
        return new List<Basic>();
    }

    public override void Start()
    {
        base.Start();
        if (!rackOwnerReference) Debug.LogError("[ReferenceModuleRackFromIHasModuleRack] No rackObject reference set", this);
    }
}
