using System.Xml.Serialization;

// ************************************
//  ECONOMY CONFIG
// ************************************

/// <summary>
/// Stores data for the player's economy. Contains the currency.
/// </summary>
[System.Serializable]
public class DataObjectEconomy : DataObject
{
    /// <summary>
    /// Currency balance, stored as a single attribute.
    /// </summary>
    [XmlAttribute("Plasma")]
    public int Plasma;
}
