/*
 * Drives a module's status-effect charm during gravity recoil: it shows the charm outside battle,
 * or in battle while the module is neither on cooldown nor out of order, and it tints the charm
 * when a recoil is impending. Start subscribes RefreshCharmColor and charm.RefreshVisibility to
 * battle, turn, wiring, rack, status and sequencing events, then paints once. OnDestroy removes
 * the same listeners and skips any owner that is already gone. Colour and visibility are
 * recomputed from live module state on each event, so nothing is cached between calls.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleGravRecoil : StatusEffectCharmSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private StatusEffectConfig _statusEffectCooldown;
    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    [SerializeField, FormerlySerializedAs("colorRecoilImpending")] private Color _colorRecoilImpending;

    /// <summary>
    /// Re-read from StatusEffect.AttachedTo on every access; it is null when the effect is attached
    /// to something that is not a Module.
    /// </summary>
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {

        // Module is null-checked before the status lookups, so in battle a missing module hides
        // the charm instead of throwing.
        return
            //no current battle, always render charm
            (!BasicManager<BattleManager>.instance.CurrentBattle)
            //in battle
            || (BasicManager<BattleManager>.instance.CurrentBattle && Module != null
            //not on cooldown
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown)
            //not out of order
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder)
            );
    }

    /// <summary>
    /// Returns true only while the owning combatant's turn is on the go, the module is wired for
    /// any action, it has not begun acting this turn, and it has no crust effect; any failed check
    /// falls through to false.
    /// </summary>
    public bool IsRecoilImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                if (Module.ModuleWiring.IsSufficientlyWiredForAnyAction() 
                && !Module.ModuleAbility.HasBegunActingThisTurn)
                {
                    return !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Called from every subscribed event and once at the end of Start, so the tint matches current
    /// state even before any event fires.
    /// </summary>
    public void RefreshCharmColor()
    {
        if (IsRecoilImpending())
        {
            charm.image.color = _colorRecoilImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void Start()
    {
        base.Start();

        // Battle and turn changes only recolour here; visibility is refreshed by wiring, rack and
        // status events.
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshCharmColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshCharmColor);
        // Module is used without a null check, so Start needs the effect attached to a Module that
        // has wiring, placement, a status bucket and an ability.
        Module.ModuleWiring.wiringChanged.AddListener(RefreshCharmColor);
        Module.ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshCharmColor);
        Module.StatusEffectBucket.statusChanged.AddListener(charm.RefreshVisibility);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(RefreshCharmColor);
        // Only toggle-capable abilities expose toggled; other abilities get no toggle listener.
        if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
        {
            moduleAbilityWithToggle.toggled.AddListener(RefreshCharmColor);
        }

        RefreshCharmColor();
    }

    /// <summary>
    /// Recomputes both colour and visibility on a rack move; the former and new racks are not read.
    /// </summary>
    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        RefreshCharmColor();
        charm.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Skips removal when the battle manager is no longer a valid instance during teardown.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
        // The removals mirror the subscriptions in Start, and the null-conditionals let teardown
        // continue when parts of the module are already missing.
        if (Module != null)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshCharmColor);
            Module.ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(RefreshCharmColor);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(charm.RefreshVisibility);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(RefreshCharmColor);
            if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
            {
                moduleAbilityWithToggle.toggled.RemoveListener(RefreshCharmColor);
            }
        }

    }
}
