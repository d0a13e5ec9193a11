/// <summary>
/// Clears the charge held by chargeSource, picking the method by the source's type, then waits the
/// delay and resolves subsequences.
/// </summary>
public class ActionElementSequenceChargeDissipation:ActionElementSequence
{
	public Basic chargeSource;

	public override void Start()
	{
		base.Start();
		
		name = "Charge Dissipation";
	}
	protected override System.Collections.IEnumerator Content()
	{
		// A missing source stops the sequence. Otherwise the type checks run in order, so a source
		// that matches several types takes only the first matching branch.
		if (!chargeSource)
		{
			UnityEngine.Debug.LogError($"[ActionElementSequenceChargeDissipation] No charge source found for {ActionElement.Code}", this);
			yield break;
		} else if (chargeSource is GravitonChargeConfig graviton)
		{
			graviton.RemoveCharge();
		}
		else if (chargeSource is IHasChargeConfig hasChargeConfig)
		{
			hasChargeConfig.ChargeConfig.RemoveCharge();
		}else if (chargeSource is IChargeReference chargeReference)
		{
			// A referenced charge is reset through scope mode rather than removed.
			chargeReference.GetCharge(ChargeReferralMode.scope, this).ResetCharge();
		}else
		{
			UnityEngine.Debug.LogError($"[ActionElementSequenceChargeDissipation] Charge source target of {chargeSource.Code} does not implement IChargeReference", this);
		}
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
