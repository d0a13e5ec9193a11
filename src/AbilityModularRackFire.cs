/*
 * An ability whose executability and projected exhaustion come from the modules in its ModuleRack
 * rather than from its own bucket and config. It can run when any module is wired enough for some
 * action and no tutorial window is open. Projected exhaustion sums the minimum and maximum of each
 * sufficiently wired module that has an exhaustion config. It recomputes on each
 * ModularStateChanged event, subscribing in Start and unsubscribing in OnDestroy, and it spawns
 * AbilitySequenceModularRackFire sequences.
 */
using UnityEngine;
using System.Linq;

public class AbilityModularRackFire : Ability
{
    [SerializeField] private ModuleRack moduleRack;

    public ModuleRack Rack => moduleRack;
    
    public override bool CanBeExecuted(ActionFactuality factuality, BasicSequence sequence = null) {
        // The tutorial check passes whenever no TutorialManager instance is currently held.
        return moduleRack.Modules.Any(x => x.ModuleWiring.IsSufficientlyWiredForAnyAction()) && (!BasicManager<TutorialManager>.IsInstanceValid || !BasicManager<TutorialManager>.instance.IsTutorialWindowOpen());
    }

    public override void Start()
    {
        base.Start();
        ModularScreen.instance.ModularStateChanged.AddListener(RefreshProjectedExhaustion);
    }
    
    protected override void RefreshProjectedExhaustion()
    {
        // Example: wired modules with min/max 1/3 and 2/2 give a minimum of 3 and a maximum of 5,
        // while unwired modules or modules without a config add nothing.
        ProjectedExhaustionMinimum = Rack.Modules
            .Where(m => m.Ability?.exhaustionConfig && m.ModuleWiring.IsSufficientlyWiredForAnyAction())
            .Sum(m => m.Ability.exhaustionConfig.MinExhaustion());
        ProjectedExhaustionMaximum = Rack.Modules
            .Where(m => m.Ability?.exhaustionConfig && m.ModuleWiring.IsSufficientlyWiredForAnyAction())
            .Sum(m => m.Ability.exhaustionConfig.MaxExhaustion());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // ModularScreen may already be gone during teardown, so the listener is removed only while
        // that instance still exists.
        if (ModularScreen.instance)
        {
            ModularScreen.instance.ModularStateChanged.RemoveListener(RefreshProjectedExhaustion);            
        }
    }

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<AbilitySequenceModularRackFire>();
        commandSequence.Source = this;
        return commandSequence;
    }
}
