/*
 * Maps a treasure class to both XML and JSON: an integer ID, named ID in each format, and a list
 * of module drop entries that starts out empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

[Serializable]
[XmlRoot("TreasureClass")]
public class DataObjectTreasureClass : DataObject
{
    [XmlAttribute("ID"), JsonProperty("ID")]
    public int id;

    [XmlArray("ModuleDrops"), XmlArrayItem("ModuleDrop")]
    public List<ModuleDropData> moduleDropData = new List<ModuleDropData>();
}
