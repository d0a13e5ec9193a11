/*
 * Shows the charm while the referenced combatant's HP is at or below hpThreshold. Listeners are
 * attached in OnEnable and detached in OnDisable: battle and turn changes, wiring changes, rack
 * changes, and HP changes of the owner of the rack holding the module. OnRackChange moves that HP
 * subscription from the old owner to the new one.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleUICharmSpecificityAmplifierTraumaThresholdFulfilled : ModuleUICharmSpecificity
{
    [SerializeField] private Basic _referenceCombatant;
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private int hpThreshold = 2;

    /// <summary>
    /// Returns false unless the reference implements IObjectReference and resolves to an
    /// IHasHPConfig. With the default threshold 2, HP 2 shows the charm and HP 3 hides it.
    /// </summary>
    private bool IsThresholdFulfilled()
    {
        if (_referenceCombatant is IObjectReference reference)
        {
            if (reference.GetReference() is IHasHPConfig combatant)
            {
                return combatant.HPConfig.CurrentHP <= hpThreshold;
            }
        }

        return false;
    }

    public override bool IsVisible()
    {
        return IsThresholdFulfilled();
    }

    protected virtual void OnEnable()
    {
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(Charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(Charm.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(Charm.RefreshVisibility);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        // The is-test ensures the following as-cast of the same owner is not null.
        if (Module.SocketPlacement.Rack?.Owner is IHasHPConfig)
        {
            (Module.SocketPlacement.Rack.Owner as IHasHPConfig).HPConfig.CurrentHPChanged += Charm.RefreshVisibility;
        }
    }

    /// <summary>
    /// Either rack may be null. Detaches from the former owner's HP changes and attaches to the new
    /// owner's, then refreshes once because the owner changed.
    /// </summary>
    public void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        if (formerRack?.Owner is IHasHPConfig hasHPConfigFormer)
        {
            hasHPConfigFormer.HPConfig.CurrentHPChanged -= Charm.RefreshVisibility;
        }

        if (newRack?.Owner is IHasHPConfig hasHPConfig)
        {
            hasHPConfig.HPConfig.CurrentHPChanged += Charm.RefreshVisibility;
        }

        Charm.RefreshVisibility();
    }

    protected virtual void OnDisable()
    {
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(Charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(Charm.RefreshVisibility);
        }

        // The module may already be destroyed at teardown, so it is checked before removing its
        // listeners.
        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(Charm.RefreshVisibility);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            if (Module.SocketPlacement.Rack?.Owner is IHasHPConfig)
            {
                ((Module.SocketPlacement.Rack.Owner as IHasHPConfig).HPConfig).CurrentHPChanged -=
                    Charm.RefreshVisibility;
            }
        }
    }
}
