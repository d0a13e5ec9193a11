/*
 * Shows a module's charm for replicating: outside battle it always shows, and in battle it needs a
 * present, uncrusted module. It never changes colour. Start binds visibility refreshes to battle,
 * toggle and wiring events, and OnDestroy unbinds them where their owners still exist.
 */
using UnityEngine;

public class StatusEffectCharmSpecificityModuleReplicating : StatusEffectCharmSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {
        // In battle, the charm is hidden when the module is missing or carries the crust effect.
        return
            //no current battle, always render charm
            (!BasicManager<BattleManager>.instance.CurrentBattle)
            //in battle
            || (BasicManager<BattleManager>.instance.CurrentBattle && Module
            //not crusted
             && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust)
                                                          );
    }

    public override void Start()
    {
        base.Start();

        // Only this battle listener is bound when the attachment is not a Module.
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(charm.RefreshVisibility);

        // Status changes are not subscribed, so gaining or losing crust does not refresh
        // visibility until a battle, toggle or wiring event fires.
        if (Module)
        {
            if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
            {
                moduleAbilityWithToggle.toggled.AddListener(charm.RefreshVisibility);
            }
            Module.ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);
        }

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The removals mirror the Module-guarded subscriptions in Start.
        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
            {
                if (moduleAbilityWithToggle != null)
                {
                    moduleAbilityWithToggle.toggled.RemoveListener(charm.RefreshVisibility);
                }
            }
        }
        // The battle listener is removed only while the manager is still valid.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(charm.RefreshVisibility);
        }

    }
}
