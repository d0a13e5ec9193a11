/// <summary>
/// Moves the current chapter's storm one step for each unit of a number read from numberSource. A
/// positive value repels the storm and a negative value advances it. It waits the before-resolution
/// delay after each step, waits once more at the end, and then resolves subsequences.
/// </summary>
public class ActionElementSequenceAdvanceStorm:ActionElementSequence
{
	public Basic numberSource;
	public bool invertValue;
	
	
	public override void Start()
	{
		base.Start();
		
		name = "Storm Advancement";
	}
	
	/// <summary>
	/// The storm is looked up by its code on every call, so the loop searches for it again at each
	/// step.
	/// </summary>
	public NaturalDisaster Storm()
	{
		return BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");
	}
	protected override System.Collections.IEnumerator Content()
	{
		int number = 0;
		// Without a source the sequence stops here, so neither the delays nor the subsequences
		// run.
		if (!numberSource)
		{
			UnityEngine.Debug.LogError($"[ActionElementSequenceAdvanceStorm] No number source found for {ActionElement.Code}", this);
			yield break;
		}
		else if (numberSource is IHasChargeConfig chargeSource)
		{
			number = chargeSource.ChargeConfig.GetCharge(ChargeReferralMode.scope, this).GetValue();
		}else if (numberSource is IChargeReference chargeReference)
		{
			number = chargeReference.GetCharge(ChargeReferralMode.scope, this).GetValue();
		}
		else if (numberSource is IValueReference valueReference)
		{
			number = valueReference.GetValue(this).GetValue();
		}else
		{
			// An unsupported source leaves number at 0. The loop is then skipped, but the final
			// delay and the subsequences still run.
			UnityEngine.Debug.LogError($"[ActionElementSequenceChargeDissipation] Charge source target of {numberSource.Code} does not implement IChargeReference", this);
		}

		// Example: a value of 3 with invertValue set becomes -3, which makes three
		// AdvanceStormByOne calls with a delay after each.
		if (invertValue) number = -number;
		for (int i = 0; i < UnityEngine.Mathf.Abs(number); i++)
		{
			if (number > 0)
			{
				(Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).RepelStormByOne();
			}else
			{
				(Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).AdvanceStormByOne();
			}
			
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
