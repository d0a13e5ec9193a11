/*
 * Tints a module's charm when pollution is impending and uses the regular colour otherwise; it
 * does not override visibility. Start binds RefreshCharmColor to battle, turn, wiring, status,
 * sequencing and toggle events, binds rack moves to a visibility refresh, then paints once.
 * OnDestroy unbinds the same listeners where their owners still exist.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModulePollution : StatusEffectCharmSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    [SerializeField, FormerlySerializedAs("colorPollutionImpending")] private Color _colorPollutionImpending;
    public Module Module => StatusEffect.AttachedTo as Module;

    /// <summary>
    /// Returns true while the owner's turn is on the go, the module is wired for any action, and it
    /// is not crusted. There is no acting-this-turn check, so a wired, uncrusted module shows the
    /// warning for the whole turn, even after it acts.
    /// </summary>
    public bool IsPollutionImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                return Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);


            }
        }

        return false;
    }

    public void RefreshCharmColor()
    {
        if (IsPollutionImpending())
        {
            charm.image.color = _colorPollutionImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void Start()
    {
        base.Start();

        // Module is used without a null check, so Start needs a Module attachment with wiring,
        // placement, a status bucket and an ability.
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
    /// A rack move refreshes visibility only; the colour waits for the next bound event.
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
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshCharmColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshCharmColor);
        }
        if (Module != null)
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
