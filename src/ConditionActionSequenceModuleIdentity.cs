/*
 * Compares the module an action sequence acts on with the module resolved from moduleReference. It
 * accepts an element sequence, through its parent action sequence, or an action sequence directly.
 */
using UnityEngine;

public class ConditionActionSequenceModuleIdentity : Condition
{
    public Basic moduleReference;

    public Module Module(BasicSequence sequence)
    {
        return (moduleReference as IObjectReference).GetReference(sequence) as Module;
    }

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // Element sequences are checked first. A parent sequence without a RackObject falls
        // through to the next test.
        if(sequence is ActionElementSequence && ((ActionElementSequence)sequence).ActionSequence().RackObject != null)
            return ((ActionElementSequence)sequence).ActionSequence().RackObject as Module == this.Module(sequence);

        if(sequence is ActionSequence && ((ActionSequence)sequence).RackObject != null)
            return ((ActionSequence)sequence).RackObject as Module == this.Module(sequence);

        // Reached only when no branch matched. A null sequence fails silently; any other sequence
        // logs an error first.
        if(sequence != null)
            Debug.LogError("[ConditionActionSequenceModuleIdentity] " + sequence.name + " is not an ActionSequence or ActionElementSequence or Actionsequences have no Rackobject", this);
        
        return false;
    }
	
}
