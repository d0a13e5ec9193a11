/*
 * Warning row shown only while the module sits in a rack and its owner is a Backpack; visibility
 * is rechecked whenever the module changes rack.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Serialization;

public class TooltipModulePropertyWarningCollectorNoTrigger : TooltipModuleProperty
{
    public override bool IsVisible() 
    { 
        return this.Module.SocketPlacement.Rack && this.Module.Owner() is Backpack;
    }

    public override void Start()
    {
        base.Start();
        this.Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
        RefreshVisibility();
    }
    /// <summary>
    /// Both rack arguments are ignored, and visibility is recomputed from the module's current
    /// placement.
    /// </summary>
    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (this.Module) 
        {
            this.Module.SocketPlacement?.ChangedRack.RemoveListener(OnModuleRackChange);
        }
        
    }
}
