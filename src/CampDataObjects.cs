/*
 * XML data for the camp: a list of structure entries, each keyed by its configuration name and
 * holding an unlock status and the down payment made so far.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("Camp")]
public class DataObjectCamp : DataObject
{
    [XmlArray("CampStructures")]
    [XmlArrayItem("CampStructure",typeof(DataObjectCampStructureUnlockController))]
    public List<DataObjectCampStructureUnlockController> campStructures = new List<DataObjectCampStructureUnlockController>();
}

[System.Serializable]
[XmlRoot("CampStructure")]
public class DataObjectCampStructureUnlockController : DataObject
{
    [XmlAttribute("ConfigurationName")]
    public string ConfigurationName;

    [XmlElement("UnlockStatus")]
    public UnlockStatus UnlockStatus;

    [XmlElement("CurrentDownpayment")]
    public int CurrentDownpayment;
}
