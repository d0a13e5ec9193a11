using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// This data class represents global progression unlocks.
///
/// This could extend to more categories of unlocks, such as stat boosts etc
/// </summary>
[System.Serializable]
[XmlRoot("GlobalModuleUnlockController")]
public class DataObjectGlobalModuleUnlockController : DataObject
{
    /// <summary>
    /// Unlock progress shared across all characters; the per-character list uses the same
    /// ModuleUnlock shape.
    /// </summary>
    [XmlArray("ModuleUnlocks")]
    [XmlArrayItem("ModuleUnlock", typeof(DataObjectModuleUnlock))]
    public List<DataObjectModuleUnlock> ModuleUnlockData = new List<DataObjectModuleUnlock>();
}
