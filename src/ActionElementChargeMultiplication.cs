/*
 * Scales a referenced charge by factor with a chosen rounding mode, and also serves as an
 * IChargeReference. ProjectedCharge computes the scaled value directly from chargeReference.
 * GetCharge returns whatever lastMultipliedCharge holds, falling back to a zero charge.
 * InstantiateSequence copies chargeReference, factor and roundingMode onto the new sequence.
 */
using UnityEngine;

public class ActionElementChargeMultiplication : ActionElementQueuedSubsequence, IChargeReference
{
    public Basic chargeReference;
    public float factor;
    public RoundingMode roundingMode;
    public Charge lastMultipliedCharge;
    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
	    // chargeReference must implement IChargeReference; for any other Basic the as-cast gives
	    // null and the call below dereferences it.
	    if (chargeReference)
	    {
		    // Example: a charge of 7 with factor 0.5 gives 3.5, which floor makes 3, ceil makes 4
		    // and round makes 4; Mathf.RoundToInt sends halves to the even integer, so 2.5 becomes
		    // 2.
		    if (roundingMode == RoundingMode.floor)
		    {
			    return Mathf.FloorToInt((chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, sequence).GetValue() * factor);
		    }
		    else if (roundingMode == RoundingMode.ceil)
		    {
			    return Mathf.CeilToInt((chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, sequence).GetValue() * factor);
		    }
		    else
		    {
			    return Mathf.RoundToInt((chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, sequence).GetValue() * factor);
		    }
	    }
	    return 0;
    }
    
    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
	    // The mode argument is ignored, and the same charge object is returned on each call.
	    if (lastMultipliedCharge)
	    {
		    return lastMultipliedCharge;
	    }
	    else
	    {
			// A missing charge is logged to the Unity console and to the sequence, then a new zero
			// charge is returned.
			Debug.LogError("ActionElementChargeMultiplication: lastMultipliedCharge is null");
		    sequence.LogLine($"{name} did not succeed in referencing a charge target", LogType.unclean);
		    return Charge.Instantiate(sequence, 0);
	    }
    }
    
    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceChargeMultiplication>();
        commandSequence.Source = this;
        commandSequence.chargeReference = chargeReference;
        commandSequence.factor = factor;
        commandSequence.roundingMode = roundingMode;
        return commandSequence;
    }

}
