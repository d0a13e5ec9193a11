using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the base hook with the turn whenever turn order changes, only while the component is
/// enabled.
/// </summary>
public class HookActionOnTurnOrderChange : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onTurnOrderChange.AddListener(Trigger);
	}

	public void Trigger(BattleTurn turn)
	{
		base.Trigger(turn);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onTurnOrderChange.RemoveListener(Trigger);
	}
}
