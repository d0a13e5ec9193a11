/*
 * Lets a backpack sit in a squad, hold a module rack and be shown or hidden on screen, and saves
 * and loads its sockets through a DataObjectBackpack.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Backpack : Basic, IRepresentable, IHasSquad, IHasModuleRack, ISerializable
{
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig { get { return representationConfig; } }

    [FormerlySerializedAs("squad")] [SerializeField]
    protected Squad _squad;
    public Squad Squad { get { return _squad; } set { _squad = value; } }

    /// <summary>
    /// A backpack never counts as an enemy itself; the overload defers entirely to the opponent's
    /// own IsEnemy.
    /// </summary>
    public bool IsEnemy()
    {
        return false;
    }
    public bool IsEnemy(IHasSquad opponent)
    {
        return opponent.IsEnemy();
    }

    [FormerlySerializedAs("moduleRack")] [SerializeField]
    private ModuleRack _moduleRack;
    public ModuleRack ModuleRack { get { return _moduleRack; } }

    [SerializeField]
    protected bool dontShowBackpack = false;
    /// <summary>
    /// Every set, including the one made while loading, raises the screen manager's layout-changed
    /// event.
    /// </summary>
    public bool DontShowBackpack { get => dontShowBackpack; set { dontShowBackpack = value; BasicManager<ScreenManager>.instance.screenLayoutChanged.Invoke(); } }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectBackpack dataObjectBackpack = dataObject as DataObjectBackpack;
        DontShowBackpack = dataObjectBackpack.dontShowBackpack;

        foreach (DataObjectSocketModule socketData in dataObjectBackpack.sockets)
        {
            // Each saved socket must match a socket id in the rack; Find returns null otherwise
            // and the call on it throws.
            ModuleRack.Sockets.Find(x => x.ID == socketData.id).EstablishFromDataObject(socketData);
        }
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectBackpack dataObjectBackpack = dataObject as DataObjectBackpack;

        // Socket entries are appended to the list already on the passed object, so it should be a
        // fresh DataObjectBackpack.
        foreach (SocketModule item in ModuleRack.Sockets)
        {
            dataObjectBackpack.sockets.Add(item.ToDataObject(new DataObjectSocketModule()) as DataObjectSocketModule);

        }
        
        return dataObject;
    }
}
