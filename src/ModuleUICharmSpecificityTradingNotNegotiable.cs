/*
 * Shows the charm during a store sequence for modules marked NotNegotiable. Visibility is
 * refreshed on level sequence changes and on trading ownership changes, and both subscriptions are
 * removed in OnDestroy.
 */
using UnityEngine;

public class ModuleUICharmSpecificityTradingNotNegotiable : ModuleUICharmSpecificity
{
    private ModuleTrading TradingConfig => Module.ModuleTrading;

    public override bool IsVisible()
    {
        return IsInStoreSequence && TradingConfig.NotNegotiable;
    }

    private bool IsInStoreSequence => BasicManager<SequenceQueue>.IsInstanceValid &&
                                      BasicManager<SequenceQueue>.instance
                                          .CurrentLevelSequence is StoreSequence;

    public override void Start()
    {
        base.Start();

        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        // Module.ModuleTrading is the same object TradingConfig returns.
        Module.ModuleTrading.ownershipChanged += Charm.RefreshVisibility;
    }

    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        Charm.RefreshVisibility();
    }

    public void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        Charm.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The queue may already be gone at teardown, hence the validity check; the trading event
        // is removed unconditionally.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        Module.ModuleTrading.ownershipChanged -= Charm.RefreshVisibility;
    }
}
