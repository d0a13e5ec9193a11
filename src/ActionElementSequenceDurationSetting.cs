/// <summary>
/// Adds a charge value to the duration of the object referenced by the queued
/// ActionElementDurationSetter.
/// </summary>
public class ActionElementSequenceDurationSetting:ActionElementSequence
{
	public Basic target;
	public override void Start()
	{
		base.Start();
		
		name = $"Duration Setting Sequence";
	}
	public ActionElementDurationSetter DurationSetter()
	{
		return ActionElement as ActionElementDurationSetter;
	}
	protected override System.Collections.IEnumerator Content()
	{
		// The reference is resolved twice, once to test it and once to store it. A null result
		// stops the sequence after a warning.
		if ((DurationSetter().targetSource as IObjectReference).GetReference(this))
		{
			target = (DurationSetter().targetSource as IObjectReference).GetReference(this);
		}else
		{
			UnityEngine.Debug.LogWarning($"{name} has no target");
			yield break;
		}
		// Only an IHasDuration target gets the delay and subsequences; any other target ends after
		// a warning. Example: a duration of 2 plus a charge of 3 gives 5.
		if (target is IHasDuration durationOwner)
		{
			durationOwner.DurationConfig.Duration += (DurationSetter().chargeSource as IChargeReference).GetCharge(DurationSetter().mode, this).GetValue();
		
			if (Timing().beforeResolution > 0)
			{
				yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
			}
			if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
		}else
		{
			UnityEngine.Debug.LogWarning($"{target} does not implement IHasDuration");
			yield break;
		}
	}
}
