/// <summary>
/// Fetches a Charge from a target and records it on the queued ActionElementChargeGrab as
/// lastGrabbedCharge, then waits the delay. Subsequences are not resolved here.
/// </summary>
public class ActionElementSequenceChargeGrab:ActionElementSequence
{
	[UnityEngine.SerializeField] public Basic target;
	public Charge grabbedCharge;
	public ActionElementChargeGrab ChargeGrab()
	{
		return (ActionElement as ActionElementChargeGrab);
	}
	protected override System.Collections.IEnumerator Content()
	{
		name = "Charge Grab Sequence";

		grabbedCharge = GrabCharge();
		ChargeGrab().lastGrabbedCharge = grabbedCharge;
		
		// Appends the target code only when a direct target or a resolved reference exists.
		if (target) name = name + target.Code;

		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
	}

	protected Charge GrabCharge()
	{
		// The target is resolved through the element's reference only when none is already set,
		// and the resolved object stays in the field for later runs. A target that matches neither
		// interface, null included, is logged and yields null.
		if (!target)
		{
			target = ChargeGrab().GetReference(this);
		}
		if (target is IHasChargeConfig hasCharge)
		{
			return hasCharge.ChargeConfig.GetCharge(ChargeGrab().mode, this);
		}else if (target is IChargeReference hasChargeReference)
		{
			return hasChargeReference.GetCharge(ChargeGrab().mode, this);
		}
		UnityEngine.Debug.LogError($"[ActionElementSequenceChargeGrab] Charge Grab Target of {ChargeGrab().Action.Code} does not implement IHasChargeConfig or IChargeReference", this);
		return null;
	}
}
