using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the HookMulti list at the start of every turn, listening from Start until destroy.
/// </summary>
public class HookActionsOnBeginningOfTurn : HookMulti
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.onBeginningOfTurn.AddListener(Trigger);
	}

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
