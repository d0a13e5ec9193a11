using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the base hook with the turn whenever the grav-spike event is raised, but only while the
/// component is enabled.
/// </summary>
public class HookActionOnGravSpike : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onGravSpike.AddListener(Trigger);
	}

	public void Trigger(BattleTurn turn)
	{
		base.Trigger(turn);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onGravSpike.RemoveListener(Trigger);
	}
}
