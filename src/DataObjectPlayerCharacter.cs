using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Represents a player character and all its data objects.
/// </summary>
[System.Serializable]
[XmlRoot("PlayerCharacter")]
public class DataObjectPlayerCharacter : DataObjectCharacter
{
    /// <summary>
    /// Same field name as on DataObjectEnemySquad, but here it is an element instead of an
    /// attribute.
    /// </summary>
    [XmlElement("BattleRatingHandicap")]
    public int battleRatingHandicap;

    /// <summary>
    /// Written as ModuleRack containing Socket elements, the same item type as
    /// DataObjectModuleRack.
    /// </summary>
    [XmlArray("ModuleRack")]
    [XmlArrayItem("Socket", typeof(DataObjectSocketModule))]
    public List<DataObjectSocketModule> sockets = new List<DataObjectSocketModule>();
}
