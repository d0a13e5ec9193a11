/*
 * Unlock-bin socket add-on that is visible only while its socket holds a module. It refreshes the
 * socket view's visibility whenever the rack's module composition changes.
 */
using UnityEngine;

public class SocketModuleRepresentationPhysicalSpecificityUnlockBin : SocketModuleRepresentationPhysicalSpecificity
{
    public void Start()
    {
       Rack.moduleCompositionChanged.AddListener(socketModuleRepresentationPhysical.RefreshVisibility);
    }

    public override bool IsVisible()
    {
        return socketModuleRepresentationPhysical.Socket.Module;
    }
    
    public void OnDestroy()
    {
        if (Rack)
        {
            Rack.moduleCompositionChanged.RemoveListener(socketModuleRepresentationPhysical.RefreshVisibility);
        }
    }
}
