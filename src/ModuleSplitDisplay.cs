/*
 * Drives a module display's animator from module and battle state without writing text itself.
 * Start subscribes ExchangeValuesWithAnimator to the sequence queue, to the battle manager's turn
 * changes and to the module's charge, sequencing, modification, wiring, status, rack and
 * durability events, then pushes once. OnDestroy removes each of these. The module is reached
 * through a serialized visual.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModuleSplitDisplay : BasicDisplay, IHasAnimator
{
    public BasicVisual superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => superordinateRepresentation as IRepresentation;

    /// <summary>
    /// Requires superordinateRepresentation to be a ModulePhysicalRepresentation; otherwise the
    /// cast gives null and reading Module fails.
    /// </summary>
    public Module Module => (SuperordinateRepresentation as ModulePhysicalRepresentation).Module;

    [SerializeField] private Animator animator;

    public Animator Animator => animator;

    [SerializeField] private StatusEffectConfig _statusEffectCooldown;

    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;

    public override void Start()
    {
        base.Start();

        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
        // Both managers must exist when Start runs. Turn changes are watched because inBattle and
        // ownerOnTheGo depend on battle and turn state.
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(ExchangeValuesWithAnimator);

        Module.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
        Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.modificationConfig.ModificationChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
        Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);


        animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    private void OnRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // True if either the cooldown effect or the out-of-order effect is on the module.
        Animator.SetBool("moduleDisabled",
            Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown, false)
            || Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder, false));
        // Follows whether the battle manager currently has a battle sequence.
        Animator.SetBool("inBattle", BasicManager<BattleManager>.instance.CurrentBattleSequence);
        Animator.SetBool("ownerOnTheGo",
            Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo);
        // Pushed again whenever ChargeValueChanged fires.
        Animator.SetInteger("chargeValue", Module.ChargeConfig.CurrentChargeValue);
        Animator.SetInteger("totalModificationValue", Module.modificationConfig.TotalModification);
        // Also raised while the module is querying for a target, not only when it is scheduled to
        // fire this turn.
        Animator.SetBool("willBeFired", Module.ModuleAbility.WillBeFiredThisTurn() || Module.IsQueryingForTarget());
        Animator.SetBool("isModifying", Module.modificationConfig.IsModifying);
        Animator.SetBool("afflictedByStatus", Module.StatusEffectBucket.IsAffected != StatusAffection.none);
        Animator.SetBool("hasJackThatIsNotWiredThrough", Module.ModuleWiring.HasJackThatIsNotWiredThrough());
        Animator.SetBool("isDestroyed", Module.ModuleDurability.IsDestroyed);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Each manager unsubscribe is skipped when that manager has no valid instance; module
        // listeners are removed only while Module tests true.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
            BasicManager<SequenceQueue>.instance?.SequenceChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (BasicManager<BattleManager>.IsInstanceValid)
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (Module)
        {
            Module.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
            Module.ModuleAbility.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.modificationConfig.ModificationChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            Module.ModuleDurability.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }
}
