/*
 * Subscribes an inherited Trigger overload to onAccumulatorCharge on every enable and removes it
 * on disable, so the hook fires only while enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnAccumulatorCharge : Hook
{
    protected override void OnEnable()
    {
        base.OnEnable();
        BasicManager<HookManager>.instance.onAccumulatorCharge.AddListener(Trigger);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.onAccumulatorCharge.RemoveListener(Trigger);
        }
    }
}
