/*
 * XML-mapped skill records: a skill stores a file name and a minimum and maximum chapter as
 * attributes. The passive variant adds no fields and differs only in its root element name.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
[XmlRoot("Skill")]
public class DataObjectSkill : DataObjectEntity
{
    [XmlAttribute("FileName")]
    public string fileName;
    [XmlAttribute("MinimumChapter")]
    public int minimumChapter;
    [XmlAttribute("MaximumChapter")]
    public int maximumChapter;
}

[Serializable]
[XmlRoot("SkillPassive")]
public class DataObjectSkillPassive : DataObjectSkill
{
}
