/// <summary>
/// Sets how many turns the battle's time runs backwards to a charge value taken from
/// durationSource. It then fires the timeline's direction-changed event, waits the delay and
/// resolves subsequences.
/// </summary>
public class ActionElementSequenceChangeTimeDirection:ActionElementSequence
{
	public Basic durationSource;
	public override void Start()
	{
		base.Start();
		
		name = "Change Time Direction";
	}
	protected override System.Collections.IEnumerator Content()
	{
		int duration = 0;
		// A missing source aborts before the battle is touched.
		if (!durationSource)
		{
			UnityEngine.Debug.LogError($"[ActionElementSequenceChargeDissipation] No charge source found for {ActionElement.Code}", this);
			yield break;
		}else if (durationSource is IChargeReference chargeSource)
		{
			duration = chargeSource.GetCharge(ChargeReferralMode.scope, this).GetValue();
		}else
		{
			// An unsupported source is only logged, so 0 is still written to the battle and the
			// event still fires.
			UnityEngine.Debug.LogError($"[ActionElementSequenceChargeDissipation] Charge source target of {durationSource.Code} does not implement IChargeReference", this);
		}
		(sequenceTree as SequenceTreeBattle).Battle().TimeTickingBackwardsForHowManyTurns = duration;
		BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.Invoke();
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
