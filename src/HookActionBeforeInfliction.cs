/*
 * Hook that queues its action before each infliction through HookManager's beforeInfliction event.
 * As with the after-infliction hook, the started flag prevents a duplicate subscription on the
 * first enable, which Unity runs before Start.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Deprecated: Use HookActionsBeforeInfliction instead
/// </summary>
[System.Obsolete("Use HookActionsBeforeInfliction instead")]
public class HookActionBeforeInfliction : Hook
{
    private bool started;

    public override void Start()
    {
        base.Start();
        BasicManager<HookManager>.instance.beforeInfliction.AddListener(Trigger);
        // Set after subscribing, so a later re-enable knows the Start subscription has already
        // happened.
        started = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (started && BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.beforeInfliction.AddListener(Trigger);
        }
    }

    /// <summary>
    /// Unity calls OnValidate in the editor whenever the component loads or a value changes, so the
    /// warning repeats each time.
    /// </summary>
    public void OnValidate()
    {
        Debug.LogWarning($"{name} is using the deprecated HookActionBeforeInfliction. Use HookActionsBeforeInfliction instead.", this);
    }

    public virtual void Trigger(InflictionSequence inflictionSequence)
    {
        base.Trigger(inflictionSequence);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.beforeInfliction.RemoveListener(Trigger);
        }
    }
}
