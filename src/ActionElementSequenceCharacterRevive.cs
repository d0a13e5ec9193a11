/// <summary>
/// Clears the dead flag on the assigned HPConfig, or warns when none is set, then waits the delay
/// and resolves subsequences. HP itself is left unchanged.
/// </summary>
public class ActionElementSequenceCharacterRevive:ActionElementSequence
{
	public HPConfig HPConfig;
	public override void Start()
	{
		base.Start();
		
		name = "Revive Sequence";
	}
	protected override System.Collections.IEnumerator Content()
	{
		if (HPConfig != null)
		{
			HPConfig.IsDead = false;
		}else
		{
			UnityEngine.Debug.LogWarning("No HPConfig set for revive sequence", this);
		}
			
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
