/// <summary>
/// Adds the element's manipulation value to the charge its reference returns in scope mode, then
/// yields one frame. No delay or subsequences follow.
/// </summary>
public class ActionElementSequenceChargeManipulation:ActionElementSequence
{
	public ActionElementChargeManipulation ChargeManipulation()
	{
		return (ActionElement as ActionElementChargeManipulation);
	}
	protected override System.Collections.IEnumerator Content()
	{
		name = "Charge Manipulation Sequence";
		
		Charge charge = (ChargeManipulation().chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, this);
		
		charge.SetValue(charge.GetValue() + ChargeManipulation().manipulationValue.GetValue());


		yield return null;
	}
}
