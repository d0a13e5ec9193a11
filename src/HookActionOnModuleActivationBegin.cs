using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires a hook when a module activation begins, optionally only for certain activation triggers.
/// It subscribes in Start, filters each event through ShouldTrigger, and unsubscribes on destroy.
/// </summary>
public class HookActionOnModuleActivationBegin : Hook
{
	[SerializeField]
	public List<ModuleActivationTriggersBegin> conditionSpecifics = new List<ModuleActivationTriggersBegin>();

	/// <summary>
	/// An empty conditionSpecifics matches any activation; otherwise every listed trigger must be
	/// among the event's specifics. For example, [A, B] against [A] fails, but against [A, B, C] it
	/// passes.
	/// </summary>
	protected bool ShouldTrigger(BasicSequence sequence, List<ModuleActivationTriggersBegin> specifics)
	{
		if (!base.ShouldTrigger(sequence))
		{
			return false;
		}
		if (conditionSpecifics.Count != 0)
		{
			return conditionSpecifics.All((ModuleActivationTriggersBegin conditionSpecific) => specifics.Contains(conditionSpecific));
		}
		return true;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onModuleActivationBegin.AddListener(Trigger);
	}

	/// <summary>
	/// Runs the parameterless Trigger only after both the base condition and the specifics check
	/// pass.
	/// </summary>
	protected void Trigger(ActionSequence sequence, List<ModuleActivationTriggersBegin> specifics)
	{
		if (ShouldTrigger(sequence, specifics))
		{
			Trigger();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onModuleActivationBegin.RemoveListener(Trigger);
		}
	}
}
