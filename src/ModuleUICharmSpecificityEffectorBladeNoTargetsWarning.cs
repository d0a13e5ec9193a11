/*
 * Warns that the module would fire this turn with no target. It is visible only if the module is
 * sufficiently wired, will fire this turn, has neither the crust nor the fire effect, a battle is
 * active, and the AOE query's PossibleTargets over the current sequence and the battle's sequence
 * has zero entries. Visibility is refreshed on battle, turn, sequencing status, status effect,
 * charge and wiring changes.
 */
using UnityEngine;

public class ModuleUICharmSpecificityEffectorBladeNoTargetsWarning : ModuleUICharmSpecificity
{
    [SerializeField] private TargetQueryElementCombatantsAOE TargetQueryElement;
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private StatusEffectConfig _statusEffectFire;

    public override bool IsVisible()
    {
        // The clauses short-circuit in order, so the CurrentBattle null check guards the
        // battleSequence access in the final clause.
        return Module.ModuleWiring.IsSufficientlyWiredForProperActivation() &&
               Module.ModuleAbility.WillBeFiredThisTurn() &&
               !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust) &&
               !Module.StatusEffectBucket.HasStatusEffect(_statusEffectFire) &&
               BasicManager<BattleManager>.instance.CurrentBattle != null &&
               TargetQueryElement
                   .PossibleTargets(BasicManager<SequenceQueue>.instance.CurrentSequence,
                       BasicManager<BattleManager>.instance.CurrentBattle
                           .battleSequence).Count == 0;
    }

    public override void Start()
    {
        base.Start();

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(Charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(Charm.RefreshVisibility);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(Charm.RefreshVisibility);
        Module.StatusEffectBucket.statusChanged.AddListener(Charm.RefreshVisibility);
        // ChargeConfig exposes a C# event, so it is joined with += here and must be left with -=
        // in OnDestroy.
        Module.ChargeConfig.ChargeValueChanged += Charm.RefreshVisibility;
        Module.ModuleWiring.wiringChanged.AddListener(Charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(Charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(Charm.RefreshVisibility);
        }

        // The module may already be destroyed at teardown, so it is checked before removing its
        // listeners.
        if (Module)
        {
            Module.StatusEffectBucket.statusChanged.RemoveListener(Charm.RefreshVisibility);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(Charm.RefreshVisibility);
            Module.ChargeConfig.ChargeValueChanged -= Charm.RefreshVisibility;
            Module.ModuleWiring?.wiringChanged.RemoveListener(Charm.RefreshVisibility);
        }
    }
}
