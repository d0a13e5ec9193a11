/*
 * Shows the charm module's trading price as a signed net balance. It refreshes on ownership or
 * price changes and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleCharmTradingPlasmaDisplaySigned : LocalizedDisplaySpecificity
{
    [SerializeField] private ModuleUICharm _charm;
    
    #region Properties
    private ModuleTrading ModuleTrading => _charm.Module.ModuleTrading; 
    #endregion Properties
    
    #region Override Methods
    public override void Start()
    {
        base.Start();
        ModuleTrading.ownershipChanged += _localizedDisplay.RefreshDisplayText;
        ModuleTrading.priceChanged += _localizedDisplay.RefreshDisplayText;
    }
    
    /// <summary>
    /// A price of 30 is passed to SignedString unchanged when the player owns the module, and as
    /// -30 otherwise. This flips the displayed sign depending on who holds the module.
    /// </summary>
    public override string GrabLocalizedString()
    {
        // Return a more visually clear net balance value for trading modules...
        return ModuleTrading.BelongsToPlayer ? ModuleTrading.CurrentPrice.SignedString() : (ModuleTrading.CurrentPrice * -1).SignedString();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        ModuleTrading.ownershipChanged -= _localizedDisplay.RefreshDisplayText;
        ModuleTrading.priceChanged -= _localizedDisplay.RefreshDisplayText;
    }
    
    #endregion Override Methods
}
