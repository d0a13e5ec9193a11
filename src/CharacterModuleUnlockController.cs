/*
 * Module unlock progress for one player character, whose requirements come from that character's
 * unlock table. Loading first resolves the character from its saved name, then copies saved unlock
 * points onto the matching entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterModuleUnlockController : BasicModuleUnlockController
{
    public PlayerCharacterConfiguration Character;

    public override List<ModuleUnlockRequirement> ModuleUnlockRequirements { get { return Character.ModuleUnlockTable.ModuleUnlockRequirements; } }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var data = (DataObjectCharacterModuleUnlockController)dataObject;

        Character = BasicManager<PlayerCharacterSelectionManager>.instance.GetPlayerCharacter(data.CharacterCode);

        // Entries are matched by module config. Saved entries with no match are dropped, and local
        // entries missing from the save keep their points.
        foreach(var moduleUnlock in data.ModuleUnlockData)
        {
            var myDataObject = ModuleUnlockData.Find(x => x.ModuleConfig == moduleUnlock.ModuleConfig);
            if(myDataObject != null) myDataObject.CurrentUnlockPoints = moduleUnlock.CurrentUnlockPoints;
        }
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectCharacterModuleUnlockController)dataObject).CharacterCode = Character.name;
        ((DataObjectCharacterModuleUnlockController)dataObject).ModuleUnlockData = ModuleUnlockData;
        return (DataObjectCharacterModuleUnlockController)dataObject;
    }
}
