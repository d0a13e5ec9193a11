/*
 * Reads whether a referenced module's socket placement is locked to its rack. The type is marked
 * obsolete as an error, pointing to status effect conditions instead.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("Use Staus Effects conditions instead", true)]
public class ConditionModuleLock : Condition {

	public Basic moduleReference;

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
        return ((moduleReference as IObjectReference).GetReference(sequence) as Module).SocketPlacement.IsLockedToRack();
    }

}
