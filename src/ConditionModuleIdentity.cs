using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ConditionModuleIdentity : Condition
{
	public Basic targetReference;

	public Basic comparisonReference;
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		if(targetReference && comparisonReference)
		 return ((this.targetReference as IObjectReference).GetReference(sequence) == (this.comparisonReference as IObjectReference).GetReference(sequence));
		
		if (!targetReference && injectedObject && comparisonReference)
		{
			return injectedObject == (this.comparisonReference as IObjectReference).GetReference(sequence);
		}
		Debug.LogError(this + ": has neither injected nor referenced target");
		return false;
	}
}
