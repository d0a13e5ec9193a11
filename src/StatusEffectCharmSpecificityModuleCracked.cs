/*
 * Adds module-specific behaviour to a cracked-module charm. Outside battle the charm is always
 * visible; in battle it shows only on a module wired well enough to activate and carrying no crust
 * effect. Its image swaps between a regular and an impending-destruction sprite and colour,
 * depending on whether the owning combatant's turn system is on the go. Start subscribes
 * visibility and colour refreshes to battle, turn, wiring, rack, status and toggle events, and
 * OnDestroy removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleCracked : StatusEffectCharmSpecificity
{
    /// <summary>
    /// This is the config of the crust effect whose presence on the module hides the charm in
    /// battle.
    /// </summary>
    [SerializeField] StatusEffectConfig _statusEffectCrust;
    [FormerlySerializedAs("spriteRegular")][SerializeField] Sprite _spriteRegular; 
    [FormerlySerializedAs("spriteDestructionImpending")][SerializeField] Sprite _spriteDestructionImpending;
    [FormerlySerializedAs("colorRegular")][SerializeField] Color _colorRegular;
    [FormerlySerializedAs("colorDestructionImpending")][SerializeField] Color _colorDestructionImpending;
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {
        // This relies on the objects' bool conversion, so having no current battle means visible.
        // For example, in battle a sufficiently wired module without crust shows the charm, and
        // adding crust hides it.
        return
        !BasicManager<BattleManager>.instance.CurrentBattle
        || (BasicManager<BattleManager>.instance.CurrentBattle
        && Module
        && Module.ModuleWiring.IsSufficientlyWiredForProperActivation()
        && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust, false));
    }

    public bool IsDestructionImpending()
    {
        // The result is true only for a module owned by a combatant whose turn system is on the
        // go; no module or any other owner gives false.
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant)
            {
                return combatant.TurnSystem.IsOnTheGo;
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(charm.RefreshVisibility);
        // Module listeners are added only when the effect sits on a module, and the toggle hooks
        // only when its ability has a toggle.
        if (Module)
        {
            if (Module.ModuleAbility is ModuleAbilityWithToggle toggable)
            {
                toggable.toggled.AddListener(charm.RefreshVisibility);
                toggable.toggled.AddListener(RefreshCharmColor);
            }
            Module.ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);
            Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
            Module.ModuleWiring.wiringChanged.AddListener(RefreshCharmColor);
            Module.StatusEffectBucket.statusChanged.AddListener(RefreshCharmColor);
        }
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshCharmColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshCharmColor);
    }

    /// <summary>
    /// The rack event passes both racks, and this method forwards it to a colour refresh that
    /// ignores them.
    /// </summary>
    void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        RefreshCharmColor();
    }

    public void RefreshCharmColor()
    {
        // Sprite and colour change together, so the two states never mix.
        if (IsDestructionImpending())
        {
            charm.image.color = _colorDestructionImpending;
            charm.image.sprite = _spriteDestructionImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
            charm.image.sprite = _spriteRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Null-conditional access on each module part skips parts that are already missing at
        // teardown.
        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshCharmColor);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(RefreshCharmColor);
            if (Module.ModuleAbility is ModuleAbilityWithToggle toggable)
            {
                toggable?.toggled.RemoveListener(charm.RefreshVisibility);
                toggable?.toggled.RemoveListener(RefreshCharmColor);
            }
        }
        // Manager listeners are removed only while the battle manager still exists.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
    }
}
