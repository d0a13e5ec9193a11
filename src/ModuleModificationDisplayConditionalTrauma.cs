/*
 * Conditional display that refreshes its text whenever the rack owner's current HP changes.
 * OnEnable hooks rack changes and, if the current owner has an HP config, its HP event. On a rack
 * change, the HP subscription moves from the former owner to the new one and the text refreshes.
 * OnDisable removes both while Module still tests true.
 */
using UnityEngine;

public class ModuleModificationDisplayConditionalTrauma : ModuleModificationDisplayConditional, IHasConditions
{
    protected void OnEnable()
    {
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        if (Module.SocketPlacement.Rack?.Owner is IHasHPConfig hpOwner)
            hpOwner.HPConfig.CurrentHPChanged += _localizedDisplay.RefreshDisplayText;
    }

    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        if (formerRack?.Owner is IHasHPConfig formerOwner)
            formerOwner.HPConfig.CurrentHPChanged -= _localizedDisplay.RefreshDisplayText;
        if (newRack?.Owner is IHasHPConfig newOwner)
            newOwner.HPConfig.CurrentHPChanged += _localizedDisplay.RefreshDisplayText;
        _localizedDisplay.RefreshDisplayText();
    }

    protected void OnDisable()
    {
        if (Module)
        {
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            if (Module.SocketPlacement.Rack?.Owner is IHasHPConfig hpOwner)
                hpOwner.HPConfig.CurrentHPChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
