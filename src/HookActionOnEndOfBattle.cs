/*
 * Fires the base hook at the end of a battle, keeping the subscription in step with the
 * component's enabled state once Start has run.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnEndOfBattle : Hook
{
	/// <summary>
	/// Stays false during the first OnEnable, which runs before Start, so that first enable does
	/// not add the listener a second time.
	/// </summary>
	private bool started;

	public override void Start()
	{
		base.Start();
		started = true;
		BasicManager<HookManager>.instance.onEndOfBattle.AddListener(Trigger);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Subscribes again after a disable; the first subscription happens in Start.
		if (started && BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onEndOfBattle.AddListener(Trigger);
		}
	}

	/// <summary>
	/// This overload matches the event's BattleSequence signature and forwards the battle to the
	/// base Trigger.
	/// </summary>
	public void Trigger(BattleSequence battle)
	{
		base.Trigger(battle);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onEndOfBattle.RemoveListener(Trigger);
		}
	}
}
