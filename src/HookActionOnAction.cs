/*
 * Passes each action sequence from HookManager's afterAction event to the base trigger check. It
 * subscribes on every enable and unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.Events;

public class HookActionOnAction : Hook
{
    protected override void OnEnable()
    {
        base.OnEnable();
        BasicManager<HookManager>.instance.afterAction.AddListener(Trigger);
    }

    /// <summary>
    /// Typed overload that matches afterAction's listener signature.
    /// </summary>
    public void Trigger(ActionSequence actionSequence)
    {
        base.Trigger(actionSequence);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterAction.RemoveListener(Trigger);
        }
    }
}
