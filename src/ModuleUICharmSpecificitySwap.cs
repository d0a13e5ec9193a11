/*
 * Shows the charm on both modules of a pending swap: the current reposition operation targets an
 * occupied socket, this module is either the mover or the occupant, and the two differ. Refreshed
 * on each reposition operation change.
 */
using UnityEngine;

public class ModuleUICharmSpecificitySwap : ModuleUICharmSpecificity
{
    ModuleRepositionOperation RepositionOperation =>
        ModularScreen.instance.repositionController.CurrentRepositionOperation;

    public override bool IsVisible()
    {
        // Example: moving A onto B's socket shows the charm on A and B; moving A onto its own
        // socket shows it on neither.
        return RepositionOperation != null && RepositionOperation.TargetSocket &&
               RepositionOperation.TargetSocket.Module != null &&
               (RepositionOperation.TargetSocket.Module == Module
                || RepositionOperation.Module == Module) &&
               RepositionOperation.TargetSocket.Module != RepositionOperation.Module;
    }

    public override void Start()
    {
        base.Start();

        ModularScreen.instance.repositionController.repositionOperationChanged.AddListener(Charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ModularScreen.instance?.repositionController.repositionOperationChanged.RemoveListener(Charm.RefreshVisibility);
    }
}
