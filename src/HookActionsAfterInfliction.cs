using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the HookMulti list after every infliction. It subscribes in Start, then follows enable and
/// disable.
/// </summary>
public class HookActionsAfterInfliction : HookMulti
{
	/// <summary>
	/// Keeps the first OnEnable, which precedes Start, from subscribing alongside Start.
	/// </summary>
	private bool started;

	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.afterInfliction.AddListener(Trigger);
		started = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (started)
		{
			BasicManager<HookManager>.instance.afterInfliction.AddListener(Trigger);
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
			BasicManager<HookManager>.instance.afterInfliction.RemoveListener(Trigger);
		}
	}
}
