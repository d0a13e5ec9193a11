/*
 * Tests whether two objects are the same. Each is taken as it is, or resolved through
 * IObjectReference. Without targetReference, the injected object stands in for the target.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ConditionModuleIdentity : Condition
{
	public Basic targetReference;

	public Basic comparisonReference;
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		// When both references are set, the injected object is not consulted.
		if(targetReference && comparisonReference)
		 return ((this.targetReference is IObjectReference targetObject ? targetObject.GetReference(sequence) : this.targetReference) == (this.comparisonReference is IObjectReference comparisonObject ? comparisonObject.GetReference(sequence) : this.comparisonReference));
		
		if (!targetReference && injectedObject && comparisonReference)
		{
			return injectedObject == (this.comparisonReference is IObjectReference comparisonObject ? comparisonObject.GetReference(sequence) : this.comparisonReference);
		}
		// Also reached whenever comparisonReference is missing.
		Debug.LogError(this + ": has neither injected nor referenced target");
		return false;
	}
}
