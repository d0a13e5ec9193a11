/*
 * Fires the base hook at the beginning of every battle turn, subscribing in Start and
 * unsubscribing on destroy while the manager is still valid.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnBeginningOfTurn : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onBeginningOfTurn.AddListener(Trigger);
	}

	/// <summary>
	/// This overload matches the event's BattleTurn signature and forwards the turn to the base
	/// Trigger.
	/// </summary>
	public void Trigger(BattleTurn turn)
	{
		base.Trigger(turn);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onBeginningOfTurn.RemoveListener(Trigger);
		}
	}
}
