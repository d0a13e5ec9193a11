/*
 * Drives a module's charm for self-encrusting: it shows whenever the module exists without a crust
 * effect, in or out of battle, and it tints the charm when encrustation is impending. Start binds
 * visibility to status and rack events, binds RefreshCharmColor to battle, turn, wiring, status,
 * sequencing and toggle events, then paints once. OnDestroy unbinds each listener where its owner
 * still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleSelfEncrusting : StatusEffectCharmSpecificity
{

    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    [SerializeField, FormerlySerializedAs("colorEncrustationImpending")] private Color _colorEncrustationImpending;
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {
        // Unlike the battle-gated charms, this check ignores whether a battle is running.
        return
            (Module != null && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust));
    }

    /// <summary>
    /// Impending needs only the owner's turn to be on the go and the module to be wired for any
    /// action; crust and acting state are not checked here.
    /// </summary>
    public bool IsEncrustationImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                return Module.ModuleWiring.IsSufficientlyWiredForAnyAction();
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        // Visibility listens through StatusEffect.AttachedTo and colour through Module, and these
        // refer to the same bucket when the attachment is a Module.
        StatusEffect.AttachedTo.StatusEffectBucket.statusChanged.AddListener(charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshCharmColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshCharmColor);
        Module.ModuleWiring.wiringChanged.AddListener(RefreshCharmColor);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshCharmColor);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(RefreshCharmColor);
        if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
        {
            moduleAbilityWithToggle.toggled.AddListener(RefreshCharmColor);
        }

        // Paints the initial colour so the charm is correct before any event fires.
        RefreshCharmColor();
    }

    /// <summary>
    /// A rack move refreshes visibility only; colour follows the other bound events.
    /// </summary>
    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        charm.RefreshVisibility();
    }

    public void RefreshCharmColor()
    {
        if (IsEncrustationImpending())
        {
            charm.image.color = _colorEncrustationImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The null-conditionals let this removal run even when the effect or its attachment has
        // already been cleared.
        StatusEffect?.AttachedTo?.StatusEffectBucket.statusChanged.RemoveListener(charm.RefreshVisibility);
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
        // The removals mirror the Module subscriptions in Start, including the toggle listener
        // when the ability supports toggling.
        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshCharmColor);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(RefreshCharmColor);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(RefreshCharmColor);
            if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
            {
                moduleAbilityWithToggle.toggled.RemoveListener(RefreshCharmColor);
            }
        }
    }
}
