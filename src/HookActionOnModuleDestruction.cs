using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Reacts to module destruction while enabled and ignores which module was destroyed.
/// </summary>
public class HookActionOnModuleDestruction : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onModuleDestruction.AddListener(Trigger);
	}

	/// <summary>
	/// This adapter matches the two-argument event and passes only the sequence to Trigger.
	/// </summary>
	protected void Trigger(ActionElementSequence sequence, Module destroyedModule)
	{
		Trigger(sequence);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onModuleDestruction.RemoveListener(Trigger);
	}
}
