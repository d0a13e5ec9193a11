/*
 * Queues its action at the end of each battle turn. It subscribes once in Start and unsubscribes
 * only in OnDestroy, so disabling the component leaves the listener in place.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionAfterTurn : Hook
{
    public override void Start()
    {
        // Start runs the base Start initialisation before registering.
        base.Start();
        BasicManager<HookManager>.instance.onEndOfTurn.AddListener(Trigger);
    }

    public void Trigger(BattleTurn turn)
    {
        // Passes the turn as the sequence for the base condition check.
        base.Trigger(turn);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.onEndOfTurn.RemoveListener(Trigger);
        }
    }
}
