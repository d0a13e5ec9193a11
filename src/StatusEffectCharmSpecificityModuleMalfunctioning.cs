/*
 * Drives a module's charm for malfunctioning: outside battle it always shows, and in battle it
 * needs wiring and none of the cooldown, out-of-order, cracked or crust effects. It also tints the
 * charm when out-of-order is impending. Start binds visibility and colour refreshes to battle,
 * turn, wiring, status, rack and toggle events, and OnDestroy unbinds them where the owners still
 * exist. Both results are read fresh from module state on each event.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleMalfunctioning : StatusEffectCharmSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private StatusEffectConfig _statusEffectCooldown;
    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
    [SerializeField] private StatusEffectConfig _statusEffectCracked;
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    /// <summary>
    /// The serialized data under the old crack-impending name loads into this out-of-order colour.
    /// </summary>
    [SerializeField, FormerlySerializedAs("colorCrackImpending")] private Color _colorOutOfOrderImpending;
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {

        // Unlike the outside-battle branch, the in-battle branch dereferences Module without a
        // null check, so it assumes the effect sits on a Module.
        return
            //no current battle, always render charm
            (!BasicManager<BattleManager>.instance.CurrentBattle)
            //in battle with good wiring
            || (BasicManager<BattleManager>.instance.CurrentBattle && Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
            //not on cooldown
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown)
            //not out of order
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder)
             //not cracked
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCracked)
             //not crusted
             && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust)
            );

    }

    /// <summary>
    /// Impending means the owner's turn is on the go, the module is wired for any action, it has
    /// not finished acting this turn, and it is not crusted. For example, once acting has begun but
    /// before it finishes, the warning still shows.
    /// </summary>
    private bool IsOutOfOrderImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                return Module.ModuleWiring.IsSufficientlyWiredForAnyAction() && !Module.ModuleAbility.HasFinishedActingThisTurn && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);
            }
        }
        return false;
    }

    public void RefreshCharmColor()
    {
        if (IsOutOfOrderImpending())
        {
            charm.image.color = _colorOutOfOrderImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    /// <summary>
    /// Start makes no initial RefreshCharmColor call and does not subscribe to
    /// sequencingStatusChanged, so the colour changes only on battle, turn, wiring, status and
    /// toggle events.
    /// </summary>
    public override void Start()
    {
        base.Start();

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(charm.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);
        Module.StatusEffectBucket.statusChanged.AddListener(charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshCharmColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshCharmColor);
        Module.ModuleWiring.wiringChanged.AddListener(RefreshCharmColor);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshCharmColor);
        if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
        {
            moduleAbilityWithToggle.toggled.AddListener(charm.RefreshVisibility);
            moduleAbilityWithToggle.toggled.AddListener(RefreshCharmColor);
        }
    }

    /// <summary>
    /// A rack move refreshes visibility only, not colour.
    /// </summary>
    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        charm.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Battle-manager listeners are removed only while that singleton is still valid.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
        // The removals mirror the subscriptions in Start, including both toggle listeners when the
        // ability supports toggling.
        if (Module)
        {
            Module.StatusEffectBucket?.statusChanged.RemoveListener(charm.RefreshVisibility);
            Module.ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshCharmColor);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            Module.StatusEffectBucket.statusChanged.RemoveListener(RefreshCharmColor);
            if (Module)
            {
                if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
                {
                    moduleAbilityWithToggle.toggled.RemoveListener(charm.RefreshVisibility);
                    moduleAbilityWithToggle.toggled.RemoveListener(RefreshCharmColor);
                }
            }
        }

    }

}
