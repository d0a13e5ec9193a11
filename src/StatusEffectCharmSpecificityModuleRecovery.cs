/*
 * Shows a module's charm only while the module is not wired enough for any action, and never
 * changes its colour. Start binds visibility refreshes to turn, wiring and status events, and
 * OnDestroy unbinds them where their owners still exist.
 */
using UnityEngine;

public class StatusEffectCharmSpecificityModuleRecovery : StatusEffectCharmSpecificity
{
    /// <summary>
    /// Re-evaluated on each call, and null when the attachment is not a Module.
    /// </summary>
    public Module Module()
    {
        return StatusEffect.AttachedTo as Module;
    }

    public override bool IsVisible()
    {
        // Checks for null first; for example, a present module that is wired for an action hides
        // the charm.
        return Module() && !Module().ModuleWiring.IsSufficientlyWiredForAnyAction();
    }

    public override void Start()
    {
        base.Start();

        // Start needs a battle manager and a Module attachment, since neither is null-checked
        // here.
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(charm.RefreshVisibility);
        Module().ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);
        Module().StatusEffectBucket.statusChanged.AddListener(charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(charm.RefreshVisibility);
        }
        if (Module() != null)
        {
            Module().ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            Module().StatusEffectBucket?.statusChanged.RemoveListener(charm.RefreshVisibility);
        }
    }
}
