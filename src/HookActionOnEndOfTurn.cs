using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the base hook at the end of every turn and follows enable and disable after the first
/// subscription made in Start.
/// </summary>
public class HookActionOnEndOfTurn : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onEndOfTurn.AddListener(Trigger);
		hasStarted = true;
	}

	/// <summary>
	/// Set at the end of Start; until then OnEnable skips subscribing, because the first OnEnable
	/// comes before Start.
	/// </summary>
	private bool hasStarted;

	protected override void OnEnable()
	{
		base.OnEnable();
		// Start handles the first subscription; re-enabling subscribes again.
		if (hasStarted)
		{
			BasicManager<HookManager>.instance.onEndOfTurn.AddListener(Trigger);
		}
	}

	public void Trigger(BattleTurn turn)
	{
		base.Trigger(turn);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.onEndOfTurn.RemoveListener(Trigger);
		}
	}
}
