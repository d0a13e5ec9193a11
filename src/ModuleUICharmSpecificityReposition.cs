/*
 * Shows the charm on the module being moved by the current reposition operation, unless its target
 * socket holds a different module. Refreshed whenever the reposition controller reports a changed
 * operation.
 */
using UnityEngine;

public class ModuleUICharmSpecificityReposition : ModuleUICharmSpecificity
{
    ModuleRepositionOperation RepositionOperation =>
        ModularScreen.instance.repositionController.CurrentRepositionOperation;

    public override bool IsVisible()
    {
        // Hidden when no operation exists or another module is being moved.
        if (RepositionOperation != null && RepositionOperation.Module == Module)
        {
            if (RepositionOperation.TargetSocket)
            {
                // An empty target socket shows the charm; an occupied one shows it only if it
                // holds this same module.
                if (RepositionOperation.TargetSocket && RepositionOperation.TargetSocket.Module == null)
                {
                    return true;
                }

                return RepositionOperation.TargetSocket.Module == Module;
            }

            return true;
        }

        return false;
    }

    public override void Start()
    {
        base.Start();

        ModularScreen.instance.repositionController.repositionOperationChanged.AddListener(Charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ModularScreen.instance?.repositionController.repositionOperationChanged.RemoveListener(Charm
            .RefreshVisibility);
    }
}
