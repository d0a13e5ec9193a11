/*
 * Shows the current trading price of the charm's module as plain text. The localized display is
 * refreshed whenever the module's ownership or price changes, and OnDestroy unsubscribes the same
 * handlers.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleCharmTradingPlasmaDisplay : LocalizedDisplaySpecificity
{
    [SerializeField] private ModuleUICharm _charm;
    
    #region Properties
    /// <summary>
    /// Read through the charm on each access, so it follows whichever module the charm currently
    /// holds.
    /// </summary>
    private ModuleTrading ModuleTrading => _charm.Module.ModuleTrading; 
    #endregion Properties
    
    #region Override Methods
    public override void Start()
    {
        base.Start();
        ModuleTrading.ownershipChanged += _localizedDisplay.RefreshDisplayText;
        ModuleTrading.priceChanged += _localizedDisplay.RefreshDisplayText;
    }
    
    public override string GrabLocalizedString()
    {
        return ModuleTrading.CurrentPrice.ToString();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        ModuleTrading.ownershipChanged -= _localizedDisplay.RefreshDisplayText;
        ModuleTrading.priceChanged -= _localizedDisplay.RefreshDisplayText;
    }
    
    #endregion Override Methods
}
