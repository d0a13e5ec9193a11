using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Represents the entire player's squad. This includes all
/// the playable characters.
/// </summary>
[System.Serializable]
[XmlRoot("PlayerSquad")]
public class DataObjectPlayerSquad : DataObject
{
    /// <summary>
    /// Each character is read as a PlayerCharacter element.
    /// </summary>
    [XmlArray("PlayerCharacters")]
    [XmlArrayItem("PlayerCharacter", typeof(DataObjectPlayerCharacter))]
    public List<DataObjectPlayerCharacter> playerCharacters = new List<DataObjectPlayerCharacter>();
}
