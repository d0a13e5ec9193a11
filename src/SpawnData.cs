/*
 * XML-mapped spawn data: a spawn chance for a content scope and chapter, and an enemy option with
 * a file name, a role and an enemy requirement.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public struct ChapterSpawnChance
{
    [XmlAttribute("Scope")]
    public ContentScope scope;
    [XmlAttribute("Chapter")]
    public int chapter;
    [XmlAttribute("Chance")]
    public float chance;
}

[Serializable]
public struct EnemyOption
{
    [XmlElement("FileName")]
    public string fileName;
    [XmlElement("Role")]
    public string role;
    [XmlAttribute("EnemyRequirement")]
    public string enemyRequirement;
}
