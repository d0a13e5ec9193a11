/*
 * Shows the charm during a store sequence for a module the player is to buy. Visibility is
 * refreshed when the level sequence changes, when the module changes rack and when its trading
 * ownership changes; OnDestroy removes the same three subscriptions.
 */
using UnityEngine;

public class ModuleUICharmSpecificityTradingBuy : ModuleUICharmSpecificity
{
    private ModuleTrading TradingConfig => Module.ModuleTrading;

    public override bool IsVisible()
    {
        return IsInStoreSequence && TradingConfig.IsToBeBoughtByPlayer;
    }

    /// <summary>
    /// Checks the SequenceQueue instance first, so the property is false rather than throwing when
    /// no queue exists.
    /// </summary>
    private bool IsInStoreSequence => BasicManager<SequenceQueue>.IsInstanceValid &&
                                      BasicManager<SequenceQueue>.instance
                                          .CurrentLevelSequence is StoreSequence;

    public override void Start()
    {
        base.Start();

        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
        TradingConfig.ownershipChanged += Charm.RefreshVisibility;
    }

    /// <summary>
    /// The two racks passed by the event are ignored; only a refresh is needed.
    /// </summary>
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
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
        TradingConfig.ownershipChanged -= Charm.RefreshVisibility;
    }
}
