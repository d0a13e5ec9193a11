/// <summary>
/// Scales a duplicate of the referenced charge by factor and stores it on the source element as
/// lastMultipliedCharge.
/// </summary>
public class ActionElementSequenceChargeMultiplication:ActionElementSequence
{
	public Basic chargeReference;
	public float factor;
	public Charge charge;
	public RoundingMode roundingMode;
	/// <summary>
	/// Example: oldValue 5 with factor 0.5 gives 2 for floor and 3 for ceil. Any other mode also
	/// gives 2, because RoundToInt rounds 2.5 to the even number.
	/// </summary>
	public int NewChargeValue(int oldValue)
	{
		if (roundingMode == RoundingMode.floor)
		{
			return UnityEngine.Mathf.FloorToInt(oldValue * factor);
		}else if(roundingMode == RoundingMode.ceil)
		{
			return UnityEngine.Mathf.CeilToInt(oldValue * factor);
		}else
		{
			return UnityEngine.Mathf.RoundToInt(oldValue * factor);
		}
	}
	protected override System.Collections.IEnumerator Content()
	{
		name = "Charge Multiplcation Sequence";
		
		charge = (chargeReference as IChargeReference).GetCharge(ChargeReferralMode.duplicate, this);
		charge.SetValue(NewChargeValue(charge.GetValue()));

		(Source as ActionElementChargeMultiplication).lastMultipliedCharge = charge;
		
		yield return null;
	}
}
