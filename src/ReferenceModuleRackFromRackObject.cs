/*
 * Finds the rack a module sits in. rackObject is a rack object or a one-step reference to one.
 * Only a Module is accepted, and its SocketPlacement.Rack is returned. Any other rack object type
 * is logged as an error and gives null. Projected and actual resolution are identical.
 */
using System.Collections.Generic;
using ASL;
using UnityEngine;

public class ReferenceModuleRackFromRackObject : Basic, IObjectReference
{
    [InspectorName("RackObject Reference")]
    public Basic rackObject;

    public IRackObject RackObject(BasicSequence sequence = null)
    {
 
        // A direct IRackObject is tried before treating rackObject as a reference.
        if (rackObject as IRackObject != null) return rackObject as IRackObject;

        if (rackObject as IObjectReference != null)
            return (rackObject as IObjectReference).GetReference(sequence) as IRackObject;

         Debug.LogError("[ReferenceModuleRackFromRackObject] "+rackObject.name+" is an illegal target type", this);
        return null;
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        // Each RackObject call re-resolves the reference, and GetReference makes up to four such
        // calls.
        if (RackObject(sequence) == null)
        {
             Debug.LogWarning("[ReferenceModuleRackFromRackObject] No target", this);
            return null;
        }

        // Of all IRackObject kinds, only Module leads to a rack here.
        if (RackObject(sequence) as Module != null)
        {
            var module = RackObject(sequence) as Module;
               
                
            return module.SocketPlacement.Rack;
        }

         Debug.LogError("[ReferenceModuleRackFromRackObject] " + RackObject(sequence) + " is an illegal target type", this);
        return null;
        
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
        // Returns an empty list rather than a null entry.
        if (GetReference(sequence)!=null) return new List<Basic> { GetReference(sequence) };
        return new List<Basic>();
    }

    public override void Start()
    {
        base.Start();
        if (!rackObject) Debug.LogError("[ReferenceModuleRackFromRackObject] No rackObject reference set", this);
    }
}
