/*
 * XML loot settings for a battle: a no-loot flag stored as an attribute, plus a list of loot
 * selections, each written as a LootData element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.Serialization;

[System.Serializable]
[XmlRoot("LootConfig")]
public class DataObjectBattleLootConfig : DataObject
{
    [XmlAttribute("HasNoLoot")]
    public bool hasNoLoot;
    
    [XmlArray("LootDataSets")]
    [XmlArrayItem(typeof(DataObjectLootSelection), ElementName = "LootData")]
    public List<DataObjectLootSelection> lootData = new List<DataObjectLootSelection>();
}
