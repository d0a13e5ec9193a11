/*
 * Passes only when the sequence is an ActionSequence whose Action is the serialized
 * actionToObserve. Any other sequence type fails.
 */
using UnityEngine;

public class ConditionActionSequenceActionIdentity : Condition
{
	public Action actionToObserve;
	
	public override bool Met(BasicSequence sequence, Basic target = null)
	{		
		return ((sequence is ActionSequence) && (sequence as ActionSequence).Action == actionToObserve);
	}

}
