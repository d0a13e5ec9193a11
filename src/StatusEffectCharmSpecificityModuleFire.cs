/*
 * Colours a fire charm to signal an impending extinguish on its module. The check needs a
 * combatant owner whose turn system is on the go, wiring sufficient for any action, an ability
 * that has not begun acting this turn, and no crust effect on the module. Start subscribes
 * RefreshCharmColor to battle, turn, wiring, rack, status and toggle events and applies it once;
 * OnDestroy removes the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleFire : StatusEffectCharmSpecificity
{
    [SerializeField] StatusEffectConfig _statusEffectCrust;
    [FormerlySerializedAs("colorRegular")][SerializeField] Color _colorRegular;
    [FormerlySerializedAs("colorExtinguishImpending")][SerializeField] Color _colorExtinguishImpending;
    public Module Module => StatusEffect.AttachedTo as Module;

    public bool IsExtinguishImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant)
            {
                // For example, on the owner's active turn, a wired module without crust that has
                // not acted shows the impending colour. Once it begins acting, the next refresh
                // restores the regular colour.
                if (combatant.TurnSystem.IsOnTheGo && Module.ModuleWiring.IsSufficientlyWiredForAnyAction() && !Module.ModuleAbility.HasBegunActingThisTurn)
                {
                    return !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust, false);
                }
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshCharmColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshCharmColor);
        // Module is used unchecked here, so Start expects the effect to be attached to a module.
        Module.ModuleWiring.wiringChanged.AddListener(RefreshCharmColor);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshCharmColor);
        if (Module.ModuleAbility is ModuleAbilityWithToggle toggable)
        {
            toggable.toggled.AddListener(RefreshCharmColor);
        }
        RefreshCharmColor();
    }

    /// <summary>
    /// The rack event passes the former and new racks; both are ignored, because the colour depends
    /// only on the module's current state.
    /// </summary>
    void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        RefreshCharmColor();
    }

    /// <summary>
    /// The two colours depend only on IsExtinguishImpending, so every subscribed event re-evaluates
    /// all of its conditions.
    /// </summary>
    public void RefreshCharmColor()
    {
        if (IsExtinguishImpending())
        {
            charm.image.color = _colorExtinguishImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
        // Module parts are unhooked only when a module is present; wiring and socket placement use
        // null-conditional access.
        if (Module != null)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshCharmColor);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            Module.StatusEffectBucket.statusChanged.RemoveListener(RefreshCharmColor);
            if (Module)
            {
                if (Module.ModuleAbility is ModuleAbilityWithToggle toggable)
                {
                    toggable?.toggled.RemoveListener(RefreshCharmColor);
                }
            }
        }
    }
}
