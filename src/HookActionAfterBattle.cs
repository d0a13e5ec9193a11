using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Queues its action after each battle; registers in Start and unregisters in OnDisable.
/// </summary>
public class HookActionAfterBattle : Hook
{
    private bool started;

    public override void Start()
    {
        base.Start();
        started = true;
        BasicManager<HookManager>.instance.afterBattle.AddListener(Trigger);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribes again after a disable; the first subscription happens in Start.
        if (started && BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterBattle.AddListener(Trigger);
        }
    }

    // this is different from the base method and shouldnt be called as such to avoid infinite loop.
    public void Trigger(BattleSequence battle)
    {
        base.Trigger(battle);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterBattle.RemoveListener(Trigger);
        }
    }
}
