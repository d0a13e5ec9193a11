/*
 * A player character that owns a module rack and saves and loads its sockets along with the base
 * character data. Loading applies the base character fields first and then rebuilds the rack's
 * sockets from the data object, either at once or as a coroutine the caller can wait on. Saving
 * appends one socket record per rack socket to the data object passed in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class PlayerCharacter : Character, IHasModuleRack, ISerializable
{
    public ModuleRack ModuleRack
    {
        get { return _moduleRack; }
    }

    [FormerlySerializedAs("moduleRack")]  [SerializeField]
    private ModuleRack _moduleRack;

    public bool autoPilot = false;

    public PlayerCharacterConfiguration PlayerCharacterConfiguration
    {
        get { return _configuration as PlayerCharacterConfiguration; }
    }

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectPlayerCharacter dataObjectPlayerCharacter = dataObject as DataObjectPlayerCharacter;

        base.EstablishFromDataObject(dataObject);
        
        ModuleRack.EstablishSocketsFromDataObject(dataObjectPlayerCharacter.sockets);
    }

    public IEnumerator EstablishFromDataObjectAsCoroutine(DataObject dataObject)
    {
        DataObjectPlayerCharacter dataObjectPlayerCharacter = dataObject as DataObjectPlayerCharacter;

        base.EstablishFromDataObject(dataObject);

        // Yielding the started coroutine means this routine finishes only after the sockets have
        // been established.
        yield return StartCoroutine(ModuleRack.EstablishSocketsFromDataObjectAsCoroutine(dataObjectPlayerCharacter.sockets));
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        base.ToDataObject(dataObject);

        DataObjectPlayerCharacter dataObjectPlayerCharacter = dataObject as DataObjectPlayerCharacter;

        foreach(SocketModule socket in ModuleRack.Sockets)
        {
            // Records are appended to whatever the sockets list already holds.
            dataObjectPlayerCharacter.sockets.Add(socket.ToDataObject(new DataObjectSocketModule()) as DataObjectSocketModule);
        }

        return dataObject;
    }
}
