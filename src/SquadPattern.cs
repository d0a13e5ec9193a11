/*
 * An XML-mapped squad pattern: its code, a minimum and maximum chapter, a chance and a battle
 * rating handicap.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public struct SquadPattern
{
    [XmlAttribute("Code")]
    public string code;
    [XmlAttribute("MinimumChapter")] public int minimumChapter;
    [XmlAttribute("MaximumChapter")] public int maximumChapter;
    [XmlAttribute("Chance")] public float chance;
    [XmlAttribute("BattleRatingHandicap")]
    public int battleRatingHandicap;
}
