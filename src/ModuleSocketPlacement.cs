/*
 * Tracks which socket a module occupies and moves it between sockets and racks. The TryPass
 * methods choose a target rack from the current owner (a player character, the squad's other
 * character or the backpack), check that it has a free socket, then use the shared reposition
 * controller: begin an operation if none is open, set its target from PreferedSocket, execute it,
 * and cancel it whether or not execution succeeded. SetToRack and SetToSocket skip that controller
 * and move the module directly, updating both sockets, the parent transform, the UI and the
 * events, and clearing wires when the rack changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleSocketPlacement : BasicConfig, ISerializable, IHasFMODSound
{
    /// <summary>
    /// Read from the module's configuration; random sends PreferedSocket to its random fallback.
    /// </summary>
    public enum PreferedPositionVertical
    {
        random,
        center,
        bottom,
        top
    }

    public enum PreferedPositionZaltavelal
    {
        left,
        center,
        right
    }

    [SerializeField] [FormerlySerializedAs("fMODSoundConfig")]
    private FMODSoundConfig _fMODSoundConfig;

    public UnityEvent BeginRepositionOperation = new();
    /// <summary>
    /// Invoked by SetToSocket with the former rack, which is null on first placement, and the new
    /// rack, and only when the two differ.
    /// </summary>
    public UnityEvent<ModuleRack, ModuleRack> ChangedRack = new();
    public UnityEvent EndRepositionOperation = new();
    [SerializeField] [FormerlySerializedAs("socket")]
    protected SocketModule _socket;

    public Module Module => Entity as Module;

    private ModuleRepositionController RepositionController => ModularScreen.instance.repositionController;
    public FMODSoundConfig SoundConfig => _fMODSoundConfig;

    public PreferedPositionVertical PreferedSocketVertical => Module.Configuration.PreferedSocketVertical;
    /// <summary>
    /// The setter raises no event, so ChangedSocket is fired only from SetToSocket.
    /// </summary>
    public SocketModule Socket
    {
        get => _socket;
        set
        {
            if (_socket != value)
            {
                _socket = value;
            }
        }
    }

    public event Action<SocketModule, SocketModule, bool> ChangedSocket; // former, new, whether sound and animations play

    public ModuleRack Rack => !Socket ? null : _socket?.Rack;
    public PlayerSquad PlayerSquad => BasicManager<RunManager>.instance.currentRun.playerSquad;

    /// <summary>
    /// Locked when the module carries the module-lock status, or when any module fed directly by
    /// one of its fully wired outputs has an additional type named module-type-threat.
    /// </summary>
    public bool IsLockedToRack()
    {
        return Module.StatusEffectBucket.HasStatusEffect("status-modulelock") ||
               Module.ModuleWiring.ModulesWiredImmediatelyAfter().Any(x =>
                   x.Configuration.AdditionalTypes.Any(a => a.name == "module-type-threat"));
    }

    /// <summary>
    /// Sorts by the local position of each socket's physical representation. Top takes the largest
    /// y, bottom the smallest y, center the smallest absolute y; ties go to the smallest x for
    /// left, the largest x for right, the smallest absolute x for center. With free sockets at
    /// (0,1), (2,1) and (1,0), top-left picks (0,1) and center-center picks (1,0).
    /// </summary>
    public virtual SocketModule PreferedSocket(List<SocketModule> options,
        PreferedPositionZaltavelal preferedPositionZaltavelal)
    {
        // The three top cases return null for an empty list through FirstOrDefault; the six others
        // use First, which throws on an empty list, so callers check for a free socket beforehand.
        if (PreferedSocketVertical == PreferedPositionVertical.top && preferedPositionZaltavelal == PreferedPositionZaltavelal.left)
            return options.OrderByDescending(s => s.RepresentationConfig.PhysicalRepresentation().transform.localPosition.y)
                .ThenBy(s => s.RepresentationConfig.PhysicalRepresentation().transform.localPosition.x).FirstOrDefault();

        if (PreferedSocketVertical == PreferedPositionVertical.top && preferedPositionZaltavelal == PreferedPositionZaltavelal.right)
            return options.OrderByDescending(s => s.RepresentationConfig.PhysicalRepresentation().transform.localPosition.y)
                .ThenByDescending(s => s.PhysicalRepresentation().transform.localPosition.x).FirstOrDefault();

        if (PreferedSocketVertical == PreferedPositionVertical.top && preferedPositionZaltavelal == PreferedPositionZaltavelal.center)
            return options.OrderByDescending(s => s.RepresentationConfig.PhysicalRepresentation().transform.localPosition.y)
                .ThenBy(s => Mathf.Abs(s.RepresentationConfig.PhysicalRepresentation().transform.localPosition.x))
                .FirstOrDefault();

        if (PreferedSocketVertical == PreferedPositionVertical.center && preferedPositionZaltavelal == PreferedPositionZaltavelal.left)
            return options.OrderBy(s => Mathf.Abs(s.PhysicalRepresentation().transform.localPosition.y))
                .ThenBy(s => s.PhysicalRepresentation().transform.localPosition.x).First();

        if (PreferedSocketVertical == PreferedPositionVertical.center && preferedPositionZaltavelal == PreferedPositionZaltavelal.center)
            return options.OrderBy(s => Mathf.Abs(s.PhysicalRepresentation().transform.localPosition.y))
                .ThenBy(s => Mathf.Abs(s.PhysicalRepresentation().transform.localPosition.x)).First();

        if (PreferedSocketVertical == PreferedPositionVertical.center && preferedPositionZaltavelal == PreferedPositionZaltavelal.right)
            return options.OrderBy(s => Mathf.Abs(s.PhysicalRepresentation().transform.localPosition.y))
                .ThenByDescending(s => s.PhysicalRepresentation().transform.localPosition.x).First();

        if (PreferedSocketVertical == PreferedPositionVertical.bottom && preferedPositionZaltavelal == PreferedPositionZaltavelal.left)
            return options.OrderBy(s => s.PhysicalRepresentation().transform.localPosition.y)
                .ThenBy(s => s.PhysicalRepresentation().transform.localPosition.x).First();

        if (PreferedSocketVertical == PreferedPositionVertical.bottom && preferedPositionZaltavelal == PreferedPositionZaltavelal.center)
            return options.OrderBy(s => s.PhysicalRepresentation().transform.localPosition.y)
                .ThenBy(s => Mathf.Abs(s.PhysicalRepresentation().transform.localPosition.x)).First();

        if (PreferedSocketVertical == PreferedPositionVertical.bottom && preferedPositionZaltavelal == PreferedPositionZaltavelal.right)
            return options.OrderBy(s => s.PhysicalRepresentation().transform.localPosition.y)
                .ThenByDescending(s => s.PhysicalRepresentation().transform.localPosition.x).First();

        // Reached only for the random vertical preference, since every other combination returns
        // above.
        return options.RandomElement();
    }

    /// <summary>
    ///     Passes this module to the rack of the other character in the same squad
    /// </summary>
    /// <returns></returns>
    public bool TryPassToUnfocusedCharacter()
    {
        if (Rack.Owner is PlayerCharacter playerRackOwner)
            if (PlayerSquad.OtherCharacter(playerRackOwner) is IHasModuleRack otherCharacter)
                return TryPassToRack(otherCharacter.ModuleRack);

        // From the backpack, the target is the squad's other character relative to the focused
        // one.
        if (Rack.Owner is Backpack)
            if (ModularScreen.instance.focusConfig.Focusing is PlayerCharacter focusedRackOwner)
                if (PlayerSquad.OtherCharacter(focusedRackOwner) is IHasModuleRack otherCharacter)
                    return TryPassToRack(otherCharacter.ModuleRack);

        return false;
    }

    public bool TryPassToAndFromBackpack()
    {
        // Character racks send to the squad backpack, and backpack modules go to the focused
        // character, placed left-first.
        if (Rack.Owner is PlayerCharacter)
            return TryPassToRack(PlayerSquad.Backpack().ModuleRack);
        if (Rack.Owner is Backpack)
            return TryPassToFocusedCharacter(PreferedPositionZaltavelal.left);

        return false;
    }

    /// <summary>
    ///     Passes this module to the rack of the focused character
    /// </summary>
    /// <param name="preferedSocketPositionZaltavelal"></param>
    /// <returns></returns>
    public bool TryPassToFocusedCharacter(PreferedPositionZaltavelal preferedSocketPositionZaltavelal)
    {
        if (ModularScreen.instance.focusConfig.Focusing is PlayerCharacter pc)
            return TryPassToRack(pc.ModuleRack, preferedSocketPositionZaltavelal);

        return false;
    }

    /// <summary>
    ///     Passes this module to another rack, taking care of reptioning operations and error messages
    /// </summary>
    public bool TryPassToRack(ModuleRack targetRack,
        PreferedPositionZaltavelal zaltavelalPosition = PreferedPositionZaltavelal.center)
    {
        // Unity's bool check, so a destroyed rack also counts as missing.
        if (!targetRack)
        {
            Debug.LogError("[ModuleSocketConfig] No target rack", this);
            return false;
        }

        // Fails with an error sound and a world message before the reposition controller is
        // touched, so no operation is opened.
        if (targetRack.EmptySocketsToReceive(Module).Count() == 0)
        {
            Module.SoundConfig?.Play("error");
            Module.RepresentationConfig.CreateWorldMessage("error-nospaceinrack", MessageType.error);
            return false;
        }

        // An operation already in progress is reused; a new one is begun only when none exists.
        if (!RepositionController.CurrentRepositionOperation)
            if (!RepositionController.TryBeginRepositionOperation(Module))
                return false;

        RepositionController.CurrentRepositionOperation.TargetSocket = PreferedSocket(
            targetRack.EmptySocketsToReceive(Module).ToList(), zaltavelalPosition);

        // Both outcomes cancel the controller's current operation before returning.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation.TryExecute())
        {
            RepositionController.CancelCurrentRepositionOperation();
            return true;
        }

        RepositionController.CancelCurrentRepositionOperation();
        return false;
    }

    /// <summary>
    ///     Places the module in a preferred empty socket on the given rack
    /// </summary>
    public void SetToRack(ModuleRack rack,
        PreferedPositionZaltavelal zaltavelalPosition = PreferedPositionZaltavelal.center, bool playSound = true, bool disallowTweenMovement = false)
    {
        // Unlike TryPassToRack, this skips the reposition controller; without a free socket it
        // only logs an error and leaves the module in place.
        if (rack.HasEmptySocket(Module))
            SetToSocket(PreferedSocket(rack.EmptySocketsToReceive(Module).ToList(), zaltavelalPosition), playSound, disallowTweenMovement);
        else Debug.LogError("[ModuleSocketConfig] No possible socket on rack to set " + Code, this);
    }

    /// <summary>
    ///     Places the module in the given socket without repisitioning context / conditions
    /// </summary>
    /// <param name="newSocket"></param>
    /// <param name="playSoundAndAnimations"></param>
    public void SetToSocket(SocketModule newSocket, bool playSoundAndAnimations = true, bool disallowTweenMovement = false)
    {
        if (newSocket == null)
        {
            Debug.LogError("[ModuleSocketConfig] Socket is null", this);
            return;
        }

        // Captured before any change so ChangedSocket and ChangedRack receive the previous values.
        var oldRack = Rack;
        var oldSocket = Socket;

        // Tweening needs the caller not to disallow it and both the new socket and, if present,
        // the old socket to allow it.
        bool isPlayingTween = !disallowTweenMovement && newSocket.AllowModuleTweening;

        if (Socket)
        {
            isPlayingTween &= Socket.AllowModuleTweening;

            // The old socket is emptied before the new one is filled, so it keeps no stale
            // reference to this module.
            Socket.Module = null;
        }

        Socket = null;

        Module.transform.SetParent(newSocket.transform);

        Socket = newSocket;
        newSocket.Module = Module;

        ModularScreen.instance.InteractionTimer.ResetTimer();

        // oldSocket is null on first placement.
        ChangedSocket?.Invoke(oldSocket, Socket, playSoundAndAnimations);

        Module.ModulePhysicalRepresentation?.SetToSocketUI(newSocket.PhysicalRepresentation(), isPlayingTween);

        // Moving within one rack keeps wires and skips the rack events.
        if (oldRack != Socket.Rack)
        {
            if (oldRack != null)
            {
                // Wires are cleared only when leaving an existing rack; ChangedRack still fires on
                // first placement, with a null former rack.
                Module.ModuleWiring.RemoveAllWires(true);
                oldRack.moduleCompositionChanged.Invoke();
            }

            ChangedRack.Invoke(oldRack, Rack);
        }
    }

    public override void OnDestroy() // Handles cases where the module is obliterated
    {
        base.OnDestroy();
        // Clears the reference only if the socket still points at this module, so a socket already
        // given to another module keeps it.
        if (Socket && Socket.Module == Module) 
        {
            Socket.Module = null; 
        }
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        // Writes nothing and returns the argument cast to DataObjectModuleSocketPlacement, which
        // is null for any other type.
        return dataObject as DataObjectModuleSocketPlacement;
    }
}
