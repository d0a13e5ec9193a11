using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Queues its action when a battle begins; unregisters only in OnDestroy, so it still fires while
/// disabled.
/// </summary>
public class HookActionOnBeginningOfBattle : Hook
{
    public override void Start()
    {
        base.Start();
        BasicManager<HookManager>.instance.onBeginningOfBattle.AddListener(Trigger);
    }

    // this is different from the base method and shouldnt be called as such to avoid infinite loop.
    public void Trigger(BattleSequence battle)
    {
        base.Trigger(battle);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.onBeginningOfBattle.RemoveListener(Trigger);
        }
    }
}
