/// <summary>
/// Base step for an action element. It walks up the sequence tree to find its owning ActionSequence
/// and that sequence's Action. By default it waits the before-resolution delay and then resolves
/// any subsequences.
/// </summary>
public class ActionElementSequence:BasicSequence
{
	public ActionElementQueuedSubsequence ActionElement => Source as ActionElementQueuedSubsequence;
	
	public override void Start()
	{
		base.Start();
	}
	/// <summary>
	/// Climbs recursively through parents that are ActionElementSequences. It returns null when
	/// there is no parent or when the first parent that is not an element sequence is not an
	/// ActionSequence.
	/// </summary>
	public virtual ActionSequence ActionSequence()
	{
		if (SequenceTree.ParentSequence())
		{
			if (SequenceTree.ParentSequence() is ActionSequence actionSequence)
			{
				return actionSequence;
			}
		}
		if (SequenceTree.ParentSequence())
		{
			if (SequenceTree.ParentSequence() is ActionElementSequence actionElementSequence)
			{
				return actionElementSequence.ActionSequence();
			}
		}
		return null;
	}
	public virtual Action Action => ActionSequence()?.Action;
	protected override System.Collections.IEnumerator Content()
	{
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
