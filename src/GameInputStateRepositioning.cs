/*
 * Moves the selected module to another socket through the screen's reposition controller. Entering
 * the state starts a reposition operation unless one is already running. Navigate picks a target
 * socket or module, and Submit executes the move. SelectNext and SelectPrevious pass the module to
 * the other character's rack instead. Every exit path cancels the operation and returns to
 * Navigation.
 */
using UnityEngine;

public class GameInputStateRepositioning : IGameInputState
{
    private ModularScreen ModularScreen => ModularScreen.instance;

    private ModuleRepositionOperation RepositionOperation
    {
        // Null when there is no screen instance, so callers treat that the same as having no
        // operation.
        get
        {
            if (ModularScreen.instance == null) return null;
            return ModularScreen.instance.repositionController.CurrentRepositionOperation;
        }
    }

    #region State Methods
    public void EnterState(GameInputController inputController)
    {
        // Only starts an operation when none exists, so re-entering the state keeps the one in
        // progress.
        inputController.SelectedJack = null;

        if (RepositionOperation == null)
        {
            ModularScreen.repositionController.TryBeginRepositionOperation(inputController.SelectedModule);
        }
    }
    #endregion

    #region Event Methods
    public void Navigate(GameInputController inputController, Vector2 navigationDirection)
    {
        // The lookup goes through the runtime set from the current selection. A socket target is
        // tried at once, and selection follows the moved module. A module target only points the
        // operation at that module's socket, and selection moves onto that module.
        if(RepositionOperation != null && inputController.SelectionRuntimeSet.TryGetSelectableInDirection(inputController.Selected, navigationDirection, out Selectable closestSelectable))
        {
            // Check for a target socket.
            if(closestSelectable.TryGetComponent(out SocketModuleRepresentationPhysical socketRepresentation))
            {
                RepositionOperation.TargetSocket = socketRepresentation.Socket;
                RepositionOperation.TryExecute();
                inputController.Selected = RepositionOperation.Module.RepresentationConfig.Selectable;
            } else if(closestSelectable.TryGetComponent(out ModulePhysicalRepresentation moduleRepresentation))
            {
                RepositionOperation.TargetSocket = moduleRepresentation.Module.SocketPlacement.Socket;
                inputController.Selected = moduleRepresentation.Module.RepresentationConfig.Selectable;
            }
        }
    }

    /// <summary>
    /// For a rack owned by a Backpack, this returns the squad partner of the focused character;
    /// otherwise it returns the partner of the rack's owner. It returns null when neither is a
    /// PlayerCharacter.
    /// </summary>
    private PlayerCharacter GetUnfocusedCharacter(SocketModule socket)
    {
        if(socket.Rack.Owner is Backpack)
        {
            var focused = ModularScreen.instance.focusConfig.Focusing as PlayerCharacter;
            if(focused != null)
            {
                return RunManager.instance.currentRun.playerSquad.OtherCharacter(focused) as PlayerCharacter;
            }
        }
        else
        {
            var association = socket.Rack.Owner as PlayerCharacter;
            if (association != null)
            {
                return RunManager.instance.currentRun.playerSquad.OtherCharacter(association) as PlayerCharacter;
            }
        }

        return null;
    }
    
    public void SelectNext(GameInputController inputController)
    {
        if (inputController.SelectedModule)
        {
            // The socket is read before the pass, which may change the module's placement.
            var socket = inputController.SelectedModule.SocketPlacement.Socket;
            if (inputController.SelectedModule.SocketPlacement.TryPassToUnfocusedCharacter())
            {
                // The dictionary fills the message's placeholders. The icon token is built from
                // the configuration name, so a name "X" yields "$X-icon$".
                socket.RepresentationConfig.CreateWorldMessage("worldmessage-passedtounfocusedrack", MessageType.error, new System.Collections.Generic.Dictionary<string, string>() { { "$OTHERCHARACTER$", GetUnfocusedCharacter(socket).ShortName() }, { "$OTHERCHARACTERICON$", "$" + GetUnfocusedCharacter(socket).CharacterConfiguration.name + "-icon$" } }, 2f);
            }
            // Runs whether or not the pass succeeded.
            Cancel(inputController);
        }
    }

    public void SelectPrevious(GameInputController inputController)
    {
        if (inputController.SelectedModule)
        {
            var socket = inputController.SelectedModule.SocketPlacement.Socket;
            // The message here appears only when the rack's owner is a PlayerCharacter with a
            // partner, so a pass from a Backpack rack shows none.
            if (inputController.SelectedModule.SocketPlacement.TryPassToUnfocusedCharacter())
            {
                if (socket.Rack.Owner is PlayerCharacter association)
                {
                    var character = RunManager.instance.currentRun.playerSquad.OtherCharacter(association) as PlayerCharacter;
                    if (character != null)
                    {
                        socket.RepresentationConfig.CreateWorldMessage("worldmessage-passedtounfocusedrack", MessageType.error, new System.Collections.Generic.Dictionary<string, string>() { { "$OTHERCHARACTER$", character.ShortName() }, { "$OTHERCHARACTERICON$", "$" + character.CharacterConfiguration.name + "-icon$" } }, 2f);
                    }
                }
            }
            Cancel(inputController);
        }
    }

    public void Contextual(GameInputController inputController)
    {
        Submit(inputController);
    }

    /// <summary>
    /// When execution fails, the state stays active so another target can be chosen. Without an
    /// operation or a target, Submit just exits.
    /// </summary>
    public void Submit(GameInputController inputController)
    {
        if (RepositionOperation != null && RepositionOperation.TargetSocket != null) 
        {
            if (RepositionOperation.TryExecute())
            {
                Cancel(inputController);
            }
        } else
        {
            Cancel(inputController);
        }
    }

    public void FireRight(GameInputController inputController)
    {
        Submit(inputController);
    }

    public void FireLeft(GameInputController inputController)
    {
        Cancel(inputController);
    }

    public void Cancel(GameInputController inputController)
    {
        // Returning to Navigation keeps Selected, because its EnterState only fills an empty
        // selection.
        ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        inputController.ChangeState(GameInputController.State.Navigation);
    }

    /// <summary>
    /// Clears state without changing it; the caller chooses the next state.
    /// </summary>
    public void SuspendState(GameInputController inputController)
    {
        inputController.Selected = null;
        ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
    }
    #endregion
}
