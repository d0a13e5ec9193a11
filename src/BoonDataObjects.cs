/*
 * XML data for boons. The base type registers its two subclasses with XmlInclude, so a serializer
 * typed to the base can read and write either one. One subclass carries a jack color string and
 * the other a modification value.
 */
using System.Xml.Serialization;
using MEE_2D;
using UnityEngine;

// BOON - TOP LEVEL
[System.Serializable]
[XmlRoot(ElementName = "Boon")]
[XmlInclude(typeof(DataObjectBoonJackColor))]
[XmlInclude(typeof(DataObjectBoonModuleModification))]
public class DataObjectBoon : DataObjectEntity
{
    
}

// ATTRIBUTE MODIFICATION
[System.Serializable]
[XmlRoot("BoonJackColor")]
public class DataObjectBoonJackColor : DataObjectBoon
{
    [XmlAttribute("Color")]
    public string color;
}

[System.Serializable]
[XmlRoot("BoonModuleModification")]
public class DataObjectBoonModuleModification : DataObjectBoon
{
    [XmlElement("Value")]
    public DataObjectValue modificationValue;
}
