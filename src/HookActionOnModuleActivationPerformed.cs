/*
 * Fires a hook after a module activation is performed, if every configured activation trigger is
 * present in the event. The first subscription happens in Start, and later enables and disables
 * add or remove the listener while the manager is valid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnModuleActivationPerformed : Hook
{
	[SerializeField]
	public List<ModuleActivationTriggersPerformed> conditionSpecifics = new List<ModuleActivationTriggersPerformed>();

	/// <summary>
	/// Blocks the OnEnable subscription until Start has added the first listener, because OnEnable
	/// runs first.
	/// </summary>
	private bool started;

	/// <summary>
	/// Returns false if the base condition fails. An empty list accepts any event; with [A]
	/// configured, the event specifics [A, C] pass and [C] fail.
	/// </summary>
	protected bool ShouldTrigger(BasicSequence sequence, List<ModuleActivationTriggersPerformed> specifics)
	{
		if (!base.ShouldTrigger(sequence))
		{
			return false;
		}
		if (conditionSpecifics.Count != 0)
		{
			return conditionSpecifics.All((ModuleActivationTriggersPerformed conditionSpecific) => specifics.Contains(conditionSpecific));
		}
		return true;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onModuleActivationPerformed.AddListener(Trigger);
		started = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (started && BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onModuleActivationPerformed.AddListener(Trigger);
		}
	}

	protected void Trigger(ActionSequence sequence, List<ModuleActivationTriggersPerformed> specifics)
	{
		if (ShouldTrigger(sequence, specifics))
		{
			Trigger();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onModuleActivationPerformed.RemoveListener(Trigger);
		}
	}
}
