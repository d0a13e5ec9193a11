/*
 * Shows a negotiable marker during a store sequence for a module that is negotiable and neither to
 * be bought nor sold by the player, and tints its cart and plasma icons. Icons turn gray when the
 * module is not the player's and the player lacks the plasma to buy it, purple otherwise.
 * Visibility follows level sequence, rack and ownership changes; color follows ownership and
 * plasma changes, and is also set once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleUICharmSpecificityTradingNegotiable : ModuleUICharmSpecificity
{
    [SerializeField] private Image _iconCart;
    [SerializeField] private Image _iconPlasma;
    [SerializeField] private Color _colorPurple;
    [SerializeField] private Color _colorGray;

    private ModuleTrading TradingConfig => Module.ModuleTrading;

    public override bool IsVisible()
    {
        return IsInStoreSequence && !TradingConfig.NotNegotiable && !TradingConfig.IsToBeBoughtByPlayer &&
               !TradingConfig.IsToBeSoldByPlayer;
    }

    private bool IsInStoreSequence => BasicManager<SequenceQueue>.IsInstanceValid &&
                                      BasicManager<SequenceQueue>.instance
                                          .CurrentLevelSequence is StoreSequence;

    public override void Start()
    {
        base.Start();

        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
        TradingConfig.ownershipChanged += Charm.RefreshVisibility;
        TradingConfig.ownershipChanged += RefreshColor;
        // The plasma subscription is skipped when no EconomyManager exists, so colors then only
        // update on ownership changes.
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += RefreshColor;
        }

        // Sets the initial tint, since no event has fired yet.
        RefreshColor();
    }

    private void RefreshColor()
    {
        // Example: a module not owned by the player with SufficientPlasmaToBuyThis false is gray;
        // it becomes purple once owned or once the plasma suffices.
        if (!TradingConfig.BelongsToPlayer && !TradingConfig.SufficientPlasmaToBuyThis())
        {
            _iconCart.color = _colorGray;
            _iconPlasma.color = _colorGray;
        }
        else
        {
            _iconCart.color = _colorPurple;
            _iconPlasma.color = _colorPurple;
        }
    }

    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        Charm.RefreshVisibility();
    }

    public void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        Charm.RefreshVisibility();
    }

    /// <summary>
    /// Removes every subscription made in Start, checking each manager first because it may already
    /// be gone at teardown.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= RefreshColor;
        }

        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
        TradingConfig.ownershipChanged -= Charm.RefreshVisibility;
        TradingConfig.ownershipChanged -= RefreshColor;
    }
}
