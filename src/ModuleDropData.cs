/*
 * XML-serializable entry for a possible module drop: the module's data, its rarity and a chance
 * value.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("ModuleDrop")]
public class ModuleDropData
{
    [XmlElement("Module")]
    public DataObjectModule moduleData;
    [XmlElement("Rarity")]
    public ModuleRarity rarity;
    [XmlElement("Chance")]
    public float chance;
}
