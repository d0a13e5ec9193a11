/*
 * Shows the EconomyManager's plasma amount, or "0" when there is no valid instance. While enabled,
 * it listens to PlasmaAmountChanged: OnEnable subscribes and OnDisable unsubscribes, each only
 * when the manager is valid.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityPlasma : LocalizedDisplaySpecificity
{
    public override void Start()
    {
        base.Start();
    }
    
    public void OnEnable()
    {
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _localizedDisplay.RefreshDisplayText;
        }
        // Refreshes right away so the amount is current on enable, even before any change event
        // arrives.
        _localizedDisplay.RefreshDisplayText();
    }

    public override string GrabLocalizedString()
    {
        return BasicManager<EconomyManager>.IsInstanceValid ? BasicManager<EconomyManager>.instance.Plasma.ToString() : "0";
    }

    protected void UnregisterRunEvents()
    {
        BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;
    }
    
    public void OnDisable()
    {
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
