using System.Xml.Serialization;
using MEE_2D;
using UnityEngine;

// ************************************
//  ATTRIBUTE MODIFICATION
// ************************************

/// <summary>
/// Represents how long an attribute modification lasts (duration)
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "DurationConfig")]
public class DataObjectDurationConfig : DataObject
{
    /// <summary>
    /// When true the modification lasts forever; false is the default when the element is missing.
    /// </summary>
    [XmlElement("Forever")] 
    public bool forever;
}

/// <summary>
/// Represent an attribute modification with a value
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "ModificationConfig")]
public class DataObjectModificationConfig : DataObject
{
    /// <summary>
    /// Null when the XML has no Value element.
    /// </summary>
    [XmlElement("Value")]
    public DataObjectValue modificationValue;
}
