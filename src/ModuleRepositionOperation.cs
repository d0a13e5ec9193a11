/*
 * Moves a held module into a target socket, or swaps it with the module already there, after
 * checking lock status effects and socket acceptance. Setting Module records the module's current
 * socket and rack as the starting point, and setting TargetSocket picks the destination. Both
 * setters fire the reposition controller's change event. TryExecute validates and performs the
 * move, playing a locked sound and showing a world error message when a lock blocks it. On success
 * it makes the target the new starting point and clears the target.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class ModuleRepositionOperation : MonoBehaviour
{
    [SerializeField] private Module _module;
    public Module Module
    {
        get => _module;
        // The module must already sit in a socket, since its socket and that socket's rack are
        // read at once.
        set
        {
            _module = value;
            _startingSocket = _module.SocketPlacement.Socket;
            _startingRack = _startingSocket.Rack;
            ModularScreen.instance.repositionController.repositionOperationChanged.Invoke();
        }
    }
    [SerializeField] private SocketModule _startingSocket;
    [SerializeField] private ModuleRack _startingRack;
    [SerializeField] private SocketModule _targetSocket;

    public bool switchScreensOnPointerEnterNavButton = false;

    public SocketModule TargetSocket
    {
        get => _targetSocket;
        set
        {
            _targetSocket = value;
            ModularScreen.instance.repositionController.repositionOperationChanged.Invoke();
        }
    }



    public bool TryExecute()
    {

        // Without a target, without a held module, or with the target equal to the starting
        // socket, the call fails silently with no sound or message.
        if (!TargetSocket) return false;
        Module targetModule = TargetSocket.Module;

        if (!_module) return false;

        if (TargetSocket == _startingSocket) return false;

        // The hard lock blocks every move of either module, even within the same rack. The held
        // module is checked before the occupant, so its message wins when both are locked.
        if (_module.StatusEffectBucket.HasStatusEffect("status-modulelock-startingmodule-hardlock"))
        {
            _module.SocketPlacement.SoundConfig?.Play("locked");

           _module.RepresentationConfig.CreateWorldMessage("error-modulelock-startingmodule", MessageType.error);
            return false;
        }

        if (targetModule != null && targetModule.StatusEffectBucket.HasStatusEffect("status-modulelock-startingmodule-hardlock"))
        {
            targetModule.SocketPlacement.SoundConfig?.Play("locked");
            targetModule.RepresentationConfig.CreateWorldMessage("error-modulelock-startingmodule", MessageType.error);
            return false;
        }

        // The remaining locks only apply when the move crosses racks, so modules can still be
        // rearranged within their starting rack. Checks run in a fixed order (startingmodule,
        // nextturn, eob, then the plain lock), each for the held module and then the occupant, so
        // the first match decides which error is shown.
        if (TargetSocket.Rack != _startingRack)
        {
            if (_module.StatusEffectBucket.HasStatusEffect("status-modulelock-startingmodule"))
            {
                _module.SocketPlacement.SoundConfig?.Play("locked");
                _module.RepresentationConfig.CreateWorldMessage("error-modulelock-startingmodule", MessageType.error);
                return false;
            }
            if (targetModule != null && targetModule.StatusEffectBucket.HasStatusEffect("status-modulelock-startingmodule"))
            {
                targetModule.SocketPlacement.SoundConfig?.Play("locked");
                targetModule.RepresentationConfig.CreateWorldMessage("error-modulelock-startingmodule", MessageType.error);
                return false;
            }

            if (_module.StatusEffectBucket.HasStatusEffect("status-modulelock-nextturn"))
            {
                _module.SocketPlacement.SoundConfig?.Play("locked");
                _module.RepresentationConfig.CreateWorldMessage("error-modulelock-nextturn", MessageType.error);
                return false;
            }

            if (targetModule != null && targetModule.StatusEffectBucket.HasStatusEffect("status-modulelock-nextturn"))
            {
                targetModule.SocketPlacement.SoundConfig?.Play("locked");
                targetModule.RepresentationConfig.CreateWorldMessage("error-modulelock-nextturn", MessageType.error);
                return false;
            }

            if (_module.StatusEffectBucket.HasStatusEffect("status-modulelock-eob"))
            {
                _module.SocketPlacement.SoundConfig?.Play("locked");
                _module.RepresentationConfig.CreateWorldMessage("error-modulelock-eob", MessageType.error);
                return false;
            }
            if (targetModule != null && targetModule.StatusEffectBucket.HasStatusEffect("status-modulelock-eob"))
            {
                targetModule.SocketPlacement.SoundConfig?.Play("locked");
                targetModule.RepresentationConfig.CreateWorldMessage("error-modulelock-eob", MessageType.error);
                return false;
            }

            if (_module.StatusEffectBucket.HasStatusEffect("status-modulelock"))
            {
                _module.SocketPlacement.SoundConfig?.Play("locked");
                _module.RepresentationConfig.CreateWorldMessage("error-modulecannotbetakenfromrack", MessageType.error);
                return false;
            }
            if (targetModule != null && targetModule.StatusEffectBucket.HasStatusEffect("status-modulelock"))
            {
                targetModule.SocketPlacement.SoundConfig?.Play("locked");
                targetModule.RepresentationConfig.CreateWorldMessage("error-modulecannotbetakenfromrack", MessageType.error);
                return false;
            }
        }

        if (!TargetSocket.AcceptsModule(_module)) return false;

        // For a swap, the starting socket must also accept the occupant, since that is where the
        // occupant will land.
        if (targetModule != null && !_startingSocket.AcceptsModule(targetModule)) return false;

        // With an empty target this is a plain move, and the new socket becomes the starting point
        // for any further move.
        if (!TargetSocket.Module)
        {
            _module.SocketPlacement.SetToSocket(TargetSocket);
            _startingSocket = TargetSocket;
            _startingRack = TargetSocket.Rack;
            // Clearing through the property also fires the change event.
            TargetSocket = null;
            return true;
        }

        // The occupant is detached and the target cleared before the held module is placed, so the
        // target holds nothing when SetToSocket runs. The occupant then goes to the old starting
        // socket.
        targetModule.SocketPlacement.Socket = null;

        TargetSocket.Module = null;

        _module.SocketPlacement.SetToSocket(TargetSocket);

        targetModule.SocketPlacement.SetToSocket(_startingSocket);

        _startingSocket = TargetSocket;
        _startingRack = TargetSocket.Rack;

        TargetSocket = null;

        return true;
    }
}
