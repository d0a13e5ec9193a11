/*
 * A squad of player characters that also reaches the current run's backpack as an extra module
 * rack. Receive places a newly obtained module in the first rack with a fitting empty socket. It
 * tries the backpack first, then the focused object's rack, then the first and second player
 * characters. If none fits, it plays an error sound, posts an error message on the left screen and
 * destroys the module. Serialization writes one record per player character and rebuilds
 * characters from those records through the factory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerSquad : Squad, ISerializable, IHasFMODSound
{
    public PlayerSquadPhysicalPositionConfig positionConfig;

    [SerializeField]
    private FMODSoundConfig soundConfig;
    public FMODSoundConfig SoundConfig { get => soundConfig; }

    
    /// <summary>
    /// Looked up from the run manager on every call, so it reflects the current run's backpack
    /// rather than one cached by the squad.
    /// </summary>
    public Backpack Backpack()
    {
        return BasicManager<RunManager>.instance.currentRun.backpack;
    }

    public List<PlayerCharacter> PlayerCharacters()
    {
        return Characters().Where(x => x is PlayerCharacter).Cast<PlayerCharacter>().ToList();
    }

    public override List<ModuleRack> ModuleRacks(bool includeBackpack = true)
    {
        // Union drops duplicates, so a character rack already in the base list is not added twice;
        // the backpack rack is appended separately afterwards.
        List<ModuleRack> moduleRacks = base.ModuleRacks(includeBackpack).Union(PlayerCharacters().Select(x => x.ModuleRack)).ToList();

        if(includeBackpack)
        {
            moduleRacks.Add(Backpack().ModuleRack);
        }

        return moduleRacks;
    }

    public void Receive(Module module, bool playSound = true, bool disallowTweenMovement = false)
    {
        if(Backpack().ModuleRack.HasEmptySocket(module))
        {
            module.SocketPlacement.SetToRack(Backpack().ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound, disallowTweenMovement);
        }  
        else if(ModularScreen.instance.focusConfig.Focusing is IHasModuleRack hasModule && hasModule.ModuleRack.HasEmptySocket(module))
        {
            module.SocketPlacement.SetToRack((ModularScreen.instance.focusConfig.Focusing as IHasModuleRack).ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound, disallowTweenMovement);
        }
        else
        {
            // Only the first two player characters are tried. With fewer than two, indexing throws
            // an ArgumentOutOfRangeException when the earlier racks have no room.
            if(PlayerCharacters()[0].ModuleRack.HasEmptySocket(module))
            {
                module.SocketPlacement.SetToRack(PlayerCharacters()[0].ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound, disallowTweenMovement);
            }
            else if(PlayerCharacters()[1].ModuleRack.HasEmptySocket(module))
            {
                module.SocketPlacement.SetToRack(PlayerCharacters()[1].ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound, disallowTweenMovement);
            }
            else
            {
                SoundConfig?.Play("error");
                // The message key is sent with a one-entry dictionary that maps $NAME$ to
                // module.Name().
                BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.GetScreen(ScreenSide.left), MessageType.error, this, "error-nospaceinrack", new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$NAME$", module.Name())).ToDictionary(x => x.Key, x => x.Value));

                // With no rack able to take it, the module's GameObject is destroyed.
                Destroy(module.gameObject);
            }
        }    
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectPlayerSquad dataObjectPlayerSquad = dataObject as DataObjectPlayerSquad;

        foreach(DataObjectPlayerCharacter dataObjectPlayerCharacter in dataObjectPlayerSquad.playerCharacters)
        {
            PlayerCharacter character = BasicManager<PlayerCharacterFactory>.instance.InstantiatePlayerCharacter(dataObjectPlayerCharacter.code);
            
            // The character joins the squad before its saved data, including the rack sockets, is
            // applied.
            AddCharacter(character);
            
            character.EstablishFromDataObject(dataObjectPlayerCharacter);
        }
    }
    
    public virtual DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectPlayerSquad dataObjectPlayerSquad = dataObject as DataObjectPlayerSquad;

        foreach(PlayerCharacter character in PlayerCharacters())
        {
            // Each character writes into a fresh record, which is appended to the squad's list.
            dataObjectPlayerSquad.playerCharacters.Add(character.ToDataObject(new DataObjectPlayerCharacter()) as DataObjectPlayerCharacter);
        }

        return dataObject;
    }
}
