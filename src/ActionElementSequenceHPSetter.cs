/// <summary>
/// Sets a referenced character's current HP directly to a scoped charge value, then yields one
/// frame without a delay or subsequences.
/// </summary>
public class ActionElementSequenceHPSetter:ActionElementSequence
{
	public Basic targetReference;
	public Basic chargeReference;
	[UnityEngine.SerializeField]protected HPConfig hpConfig;
	[UnityEngine.SerializeField]protected Charge charge;
	protected override System.Collections.IEnumerator Content()
	{
		name = "Roll Value Set Sequence ";

		hpConfig = ((targetReference as IObjectReference).GetReference(this) as Character).HPConfig;
		charge = (chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, this);
		hpConfig.CurrentHP = charge.GetValue();
		
		yield return null;
	}
}
