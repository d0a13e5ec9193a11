/*
 * Serializable rack of module sockets, whose owner is read as IHasModuleRack. Modules and the
 * empty-socket queries are rebuilt from the socket list on each call, so they reflect current
 * contents without caching. Saved socket data is applied by matching socket IDs, either in one
 * pass or spread across frames by the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

[Serializable]
public class ModuleRack : Basic, IRepresentable
{
    [SerializeField] protected RepresentationConfig representationConfig;
    [FormerlySerializedAs("sockets")]
    [SerializeField]
    private List<SocketModule> _sockets = new List<SocketModule>();
    [SerializeField] protected MonoBehaviour rackOwner;
    [SerializeField] private bool _isLive;

    public UnityEvent rackLiveStateChanged = new UnityEvent();
    public UnityEvent moduleCompositionChanged = new UnityEvent();

    public ModuleRackPhysicalRepresentation rackUI;
    public ModuleRackWiringConfig wiringConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;
    public IHasModuleRack Owner => rackOwner as IHasModuleRack;
    public List<SocketModule> Sockets => _sockets;
    /// <summary>
    /// Builds a new list on every access. Sockets whose Module is null or destroyed fail Unity's
    /// object truth test and are skipped.
    /// </summary>
    public List<Module> Modules => Sockets.Where(x => x.Module).Select(x => x.Module).ToList();
    public bool IsLive
    {
        get => _isLive;
        // Raises rackLiveStateChanged on every assignment, even when the value stays the same.
        set
        {
            _isLive = value;
            rackLiveStateChanged.Invoke();
        }
    }

    /// <summary>
    /// With no module, any empty socket counts. With a module, only empty sockets whose
    /// AcceptsModule returns true for it count.
    /// </summary>
    public bool HasEmptySocket(Module module = null)
    {
        if (!module) return EmptySockets().Count() > 0;
        return EmptySocketsToReceive(module).Count() > 0;
    }

    public IEnumerable<SocketModule> EmptySockets()
    {
        return Sockets.Where(x => !x.Module);
    }

    public IEnumerable<SocketModule> EmptySocketsToReceive(Module module)
    {
        return Sockets.Where(x => !x.Module && x.AcceptsModule(module));
    }


    public void EstablishSocketsFromDataObject(List<DataObjectSocketModule> socketData)
    {
        // Sockets with no matching entry are left as they are. Entries with unknown IDs are logged
        // and skipped.
        foreach (DataObjectSocketModule socketDatum in socketData)
        {
            SocketModule socket = Sockets.Find(x => x.ID == socketDatum.id);
            if (socket)
            {
                socket.EstablishFromDataObject(socketDatum);
            }
            else
            {
                Debug.LogError($"[PlayerCharacter] Socket with id {socketDatum.id} not found", this);
            }
        }
    }

    public IEnumerator EstablishSocketsFromDataObjectAsCoroutine(List<DataObjectSocketModule> socketData)
    {
        foreach (DataObjectSocketModule socketDatum in socketData)
        {
            SocketModule socket = Sockets.Find(x => x.ID == socketDatum.id);
            if (socket)
            {
                socket.EstablishFromDataObject(socketDatum);
            }
            else
            {
                Debug.LogError($"[PlayerCharacter] Socket with id {socketDatum.id} not found", this);
            }

            // Yields once per entry, unmatched ones included, so N entries take N frames.
            yield return null;
        }
    }
}
