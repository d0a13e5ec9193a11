/*
 * Module unlock progress that is not tied to a character; its requirements are kept in its own
 * serialized list. Loading copies saved unlock points onto entries whose module config matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalModuleUnlockController : BasicModuleUnlockController
{
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("ModuleUnlockRequirements")]
    public List<ModuleUnlockRequirement> _moduleUnlockRequirements = new List<ModuleUnlockRequirement>();

    public override List<ModuleUnlockRequirement> ModuleUnlockRequirements { get { return _moduleUnlockRequirements; } }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var myData = (DataObjectGlobalModuleUnlockController)dataObject;

        // Saved entries without a matching module config are ignored, and local entries missing
        // from the save keep their points.
        foreach (var moduleUnlock in myData.ModuleUnlockData)
        {
            var myDataObject = ModuleUnlockData.Find(x => x.ModuleConfig == moduleUnlock.ModuleConfig);
            if (myDataObject != null) myDataObject.CurrentUnlockPoints = moduleUnlock.CurrentUnlockPoints;
        }
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectGlobalModuleUnlockController)dataObject).ModuleUnlockData = ModuleUnlockData;
        return (DataObjectGlobalModuleUnlockController)dataObject;
    }
}
