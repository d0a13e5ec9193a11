/// <summary>
/// Logs the durability owner and the manipulation value as an error without changing durability,
/// then waits the delay and resolves subsequences. The name set in Start uses the owner's code.
/// </summary>
[System.Obsolete("Use Status Effects instead")]
public class ActionElementSequenceDurabilityManipulation:ActionElementSequence
{
	public ModuleDurability durabilityConfig;
	public int manipulationValue;
	public IHasDurability IHasDurability => durabilityConfig.IHasDurability;
	public override void Start()
	{
		base.Start();
		
		name = IHasDurability.Code + " Lower Durability Sequence";
	}
	
	protected override System.Collections.IEnumerator Content()
	{
		UnityEngine.Debug.LogError($"[ActionElementSequenceDurabilityManipulation] Lowering durability of {IHasDurability.Code} by {manipulationValue}", this);
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}

}
