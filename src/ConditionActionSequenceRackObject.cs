/*
 * Tests whether an ActionSequence's RackObject is the one named by rackObjectReference. That field
 * may be a rack object itself or a reference resolved against the sequence. The isNot flag inverts
 * the comparison and causes an editor error on validation.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionActionSequenceRackObject : Condition
{
    [FormerlySerializedAs("rackObject")]
    public Basic rackObjectReference;
    public bool isNot;

    /// <summary>
    /// Runs in the editor and flags any asset that still has isNot set.
    /// </summary>
    public void OnValidate()
    {
        if(isNot)
            Debug.LogError("Condition makes use of deprecated isNot field", this);
    }

    /// <summary>
    /// A direct IRackObject is checked before the reference path, so a component implementing both
    /// interfaces is used as it is.
    /// </summary>
    public IRackObject RackObject(BasicSequence sequence)
    {
        if(rackObjectReference is IRackObject)
        {
            return rackObjectReference as IRackObject;
        }
        else if (rackObjectReference is IObjectReference)
        {
            return (rackObjectReference as IObjectReference).GetReference(sequence) as IRackObject;
        }
        else
        {
            Debug.LogError("ConditionActionSequenceRackObject: rackObjectReference is neither IRackObject nor IObjectReference", this);
            return null;
        }
    }
	
	public override bool Met(BasicSequence sequence, Basic target = null)
	{
		if (isNot)
		{
			// A sequence that is not an ActionSequence still fails under isNot, so the inversion
			// only applies to action sequences.
			return ((sequence is ActionSequence) && !((sequence as ActionSequence).RackObject == RackObject(sequence)));
		}
		
        return ((sequence is ActionSequence) && (sequence as ActionSequence).RackObject == RackObject(sequence));
    }
}
