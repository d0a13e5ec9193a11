using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the HookMulti list before a module is destroyed while enabled.
/// </summary>
public class HookActionsBeforeModuleDestruction : HookMulti
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.beforeModuleDestruction.AddListener(Trigger);
	}

	/// <summary>
	/// This adapter drops the module argument so the two-argument event can reach the
	/// sequence-based Trigger.
	/// </summary>
	protected void Trigger(ActionElementSequence sequence, Module destroyedModule)
	{
		Trigger(sequence);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.beforeModuleDestruction.RemoveListener(Trigger);
	}
}
