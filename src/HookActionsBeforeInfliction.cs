using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the HookMulti list before each infliction and keeps exactly one listener registered across
/// Start and repeated enables. It removes the listener on disable.
/// </summary>
public class HookActionsBeforeInfliction : HookMulti
{
	public override void Start()
	{
		base.Start();
		// Removing before adding makes the registration idempotent, because both the first
		// OnEnable and Start reach this point without a flag.
		BasicManager<HookManager>.instance.beforeInfliction.RemoveListener(Trigger);
		BasicManager<HookManager>.instance.beforeInfliction.AddListener(Trigger);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.beforeInfliction.RemoveListener(Trigger);
			BasicManager<HookManager>.instance.beforeInfliction.AddListener(Trigger);
		}
	}

	public virtual void Trigger(InflictionSequence inflictionSequence)
	{
		base.Trigger(inflictionSequence);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.beforeInfliction.RemoveListener(Trigger);
		}
	}
}
