/// <summary>
/// Destroys the GameObject of the object named by the queued ActionElementCombatantDestruction,
/// then waits the delay and resolves subsequences.
/// </summary>
public class ActionElementSequenceCombatantDestruction:ActionElementSequence
{
	[UnityEngine.SerializeField]
	protected Basic _objectToBeDestroyed;
	
	public ActionElementCombatantDestruction CombatantDestruction()
	{
		return ActionElement as ActionElementCombatantDestruction;
	}

	protected void GetObjectToBeDestroyed()
	{
		// An IObjectReference is resolved to the object it references. Any other non-null target
		// is itself the object to destroy.
		if (CombatantDestruction().targetReference is IObjectReference hasObjectReference)
		{
			_objectToBeDestroyed = hasObjectReference.GetReference(this);
		}else if(CombatantDestruction().targetReference != null)
		{
			_objectToBeDestroyed = CombatantDestruction().targetReference;
		}else
		{
			// With no target the field keeps whatever it held before, and that value is what the
			// name and Destroy below use.
			UnityEngine.Debug.LogError($"[ActionElementSequenceCombatantDestruction] {CombatantDestruction()} has no target reference", this);
		}
	}
	
	protected override System.Collections.IEnumerator Content()
	{
		GetObjectToBeDestroyed();
		
		name = _objectToBeDestroyed.Code + " Destruction";
		
		// Unity applies Destroy at the end of the current frame, not immediately.
		UnityEngine.Object.Destroy(_objectToBeDestroyed.gameObject);

		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
