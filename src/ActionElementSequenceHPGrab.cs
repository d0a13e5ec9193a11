/// <summary>
/// Captures a target's current HP as a new Charge and stores it on the queued ActionElementHPGrab
/// as lastGrabbedHP.
/// </summary>
public class ActionElementSequenceHPGrab:ActionElementSequence
{
	[UnityEngine.SerializeField]
	protected HPConfig targetHPConfig;
	public Charge grabbedHP;
	public ActionElementHPGrab HPGrab()
	{
		return (ActionElement as ActionElementHPGrab);
	}
	protected override System.Collections.IEnumerator Content()
	{
		name = "Charge Grab Sequence";

		grabbedHP = GrabHP();
		HPGrab().lastGrabbedHP = grabbedHP;
		yield return null;
	}

	protected Charge GrabHP()
	{
		targetHPConfig = HPGrab().GetReference(this);
		// Scope and duplicate both copy the value without touching HP. takeAway also wounds the
		// target by that amount using a separate charge. Any other mode logs and returns null.
		if (HPGrab().mode == ChargeReferralMode.scope | HPGrab().mode == ChargeReferralMode.duplicate)
		{
			return Charge.Instantiate(this,targetHPConfig.CurrentHP);
		}else if (HPGrab().mode == ChargeReferralMode.takeAway)
		{
			Charge returnCharge = Charge.Instantiate(this,targetHPConfig.CurrentHP);
			Charge charge = Charge.Instantiate(this,targetHPConfig.CurrentHP);
			targetHPConfig.Wound(charge, this);
			return returnCharge;
		}
		UnityEngine.Debug.LogError($"[ActionElementSequenceHPGrab] HP Grab Target of {HPGrab().Action.Code} does not implement IHasHPConfig", this);
		return null;
	}
}
