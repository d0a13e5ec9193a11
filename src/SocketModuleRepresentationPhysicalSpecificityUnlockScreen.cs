/*
 * Unlock-screen socket add-on that is visible only while its socket holds a module. Visibility is
 * rechecked through the socket view whenever the rack's module composition changes.
 */
using UnityEngine;

public class SocketModuleRepresentationPhysicalSpecificityUnlockScreen : SocketModuleRepresentationPhysicalSpecificity
{
    public ModuleRack ModuleRack => socketModuleRepresentationPhysical.Socket.Rack;

    public void Start()
    {
        this.ModuleRack.moduleCompositionChanged.AddListener(socketModuleRepresentationPhysical.RefreshVisibility);
    }

    public override bool IsVisible()
    {
       return socketModuleRepresentationPhysical.Socket.Module;
    }
    
    public void OnDestroy()
    {
        // The rack may be destroyed before this add-on; Unity truthiness skips the removal then.
        if (this.ModuleRack)
        {
            this.ModuleRack.moduleCompositionChanged.RemoveListener(socketModuleRepresentationPhysical.RefreshVisibility);
        }
    }
}
