/*
 * Shows the charm while the referenced combatant's charge is below chargeThreshold, the inverse of
 * the fulfilled variant. Listeners are attached in OnEnable and detached in OnDisable: battle and
 * turn changes, wiring changes, rack changes, and charge changes of the owner of the rack holding
 * the module. OnRackChange moves that charge subscription to the new owner.
 */
using UnityEngine;

public class
    ModuleUICharmSpecificityAmplifierDecelerationThresholdNotFulfilled : ModuleUICharmSpecificity
{
    [SerializeField] private Basic _referenceCombatant;
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private int chargeThreshold = 2;

    /// <summary>
    /// Returns false when the reference does not resolve to an IHasChargeConfig, so both threshold
    /// variants hide then. With the default threshold 2, a charge of 1 shows the charm and a charge
    /// of 2 hides it.
    /// </summary>
    private bool IsThresholdFulfilled()
    {
        if (_referenceCombatant is IObjectReference reference)
        {
            if (reference.GetReference() is IHasChargeConfig combatant)
            {
                return combatant.ChargeConfig.CurrentChargeValue < chargeThreshold;
            }
        }

        return false;
    }

    public override bool IsVisible()
    {
        return IsThresholdFulfilled();
    }

    /// <summary>
    /// Paired with OnDisable, which removes the same listeners, so enable and disable cycles do not
    /// stack subscriptions.
    /// </summary>
    protected virtual void OnEnable()
    {
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(Charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(Charm.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(Charm.RefreshVisibility);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        if (Module.SocketPlacement.Rack?.Owner is IHasChargeConfig hasChargeConfig)
        {
            hasChargeConfig.ChargeConfig.ChargeValueChanged += Charm.RefreshVisibility;
        }
    }

    /// <summary>
    /// Either rack may be null. Detaches from the former owner's charge changes and attaches to the
    /// new owner's, then refreshes once because the owner changed.
    /// </summary>
    public void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        if (formerRack?.Owner is IHasChargeConfig hasChargeConfigFormer)
        {
            hasChargeConfigFormer.ChargeConfig.ChargeValueChanged -= Charm.RefreshVisibility;
        }

        if (newRack?.Owner is IHasChargeConfig hasChargeConfig)
        {
            hasChargeConfig.ChargeConfig.ChargeValueChanged += Charm.RefreshVisibility;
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
            if (Module.SocketPlacement.Rack?.Owner is IHasChargeConfig hasChargeConfig)
            {
                hasChargeConfig.ChargeConfig.ChargeValueChanged -= Charm.RefreshVisibility;
            }
        }
    }
}
