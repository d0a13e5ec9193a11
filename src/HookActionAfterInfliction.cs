/*
 * Ties a Hook to HookManager's afterInfliction event and passes each infliction sequence to the
 * base trigger check. Unity runs OnEnable before Start, so the started flag keeps that first
 * enable from adding a second listener.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Queues its action after each infliction; registers in Start and on re-enable, unregisters in
/// OnDisable.
/// </summary>
public class HookActionAfterInfliction : Hook
{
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
        // Skips re-subscribing when no valid HookManager exists.
        if (started && BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterInfliction.AddListener(Trigger);
        }
    }

    /// <summary>
    /// Matches the event's listener signature; base.Trigger(BasicSequence) runs the condition
    /// check.
    /// </summary>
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
