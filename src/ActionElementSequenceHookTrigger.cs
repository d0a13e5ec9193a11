/// <summary>
/// Fires the HookManager field named by hookName through reflection, passing this sequence, then
/// waits the delay and resolves subsequences.
/// </summary>
public class ActionElementSequenceHookTrigger:ActionElementSequence
{
	public string hookName;
	public ActionElementHookTrigger HookTrigger()
	{
		return (ActionElement as ActionElementHookTrigger);
	}
	protected override System.Collections.IEnumerator Content()
	{
		// hookName must match a public field whose value has an Invoke method that accepts this
		// sequence as its single argument.
		var hookField = BasicManager<HookManager>.instance.GetType().GetField(hookName);	
		hookField.GetValue(BasicManager<HookManager>.instance).GetType().GetMethod("Invoke").Invoke(hookField.GetValue(BasicManager<HookManager>.instance), new object[]{this});
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
