using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Queues its action after each infliction; registers in Start, unregisters in OnDisable.
/// </summary>
public class HookActionAfterInfliction : Hook
{
    public override void Start()
    {
        base.Start();
        BasicManager<HookManager>.instance.afterInfliction.AddListener(Trigger);
    }

    /// <summary>
    /// Typed listener for afterInfliction that forwards to the sequence-based Trigger.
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
