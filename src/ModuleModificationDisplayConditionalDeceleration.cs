/*
 * Conditional display that also refreshes its text when the rack owner's charge value changes.
 * OnEnable subscribes to rack changes and, if the current owner has a charge config, to its charge
 * event. A rack change moves that charge subscription from the former owner to the new one and
 * refreshes the text. OnDisable undoes both while Module still tests true. The base class's own
 * rack listener still runs alongside this one.
 */
using UnityEngine;

public class ModuleModificationDisplayConditionalDeceleration : ModuleModificationDisplayConditional, IHasConditions
{
    protected void OnEnable()
    {
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        if (Module.SocketPlacement.Rack?.Owner is IHasChargeConfig chargeOwner)
            chargeOwner.ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshDisplayText;
    }

    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        if (formerRack?.Owner is IHasChargeConfig formerOwner)
            formerOwner.ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshDisplayText;
        if (newRack?.Owner is IHasChargeConfig newOwner)
            newOwner.ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshDisplayText;
        _localizedDisplay.RefreshDisplayText();
    }

    protected void OnDisable()
    {
        if (Module)
        {
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            if (Module.SocketPlacement.Rack?.Owner is IHasChargeConfig chargeOwner)
                chargeOwner.ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
