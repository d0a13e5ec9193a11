/// <summary>
/// Redirects an infliction sequence's infliction to NewTarget when both fields are set, logs which
/// one is missing otherwise, then yields one frame.
/// </summary>
public class ActionElementSequenceInflictionTargetChange:ActionElementSequence
{
	public InflictionSequence InflictionSequenceToManipulate;
	public IInflictable NewTarget;
	protected override System.Collections.IEnumerator Content()
	{
		// When both fields are null, only the missing infliction sequence is reported.
		if (InflictionSequenceToManipulate != null && NewTarget != null)
		{
			InflictionSequenceToManipulate.infliction.Target = NewTarget;
		} else if (InflictionSequenceToManipulate == null)
		{
			UnityEngine.Debug.LogError("ActionElementInflictionTargetChange failed to get infliction sequence.", this);
		} else if (NewTarget == null)
		{
			UnityEngine.Debug.LogError("ActionElementInflictionTargetChange failed to get new target.", this);
		}
		
		yield return null;
	}
}
