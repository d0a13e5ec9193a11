/*
 * XML data for a chapter. It holds the ID and code, the level coming from camp, the last level, a
 * main track and two branch tracks that each hold a list of levels, per-scope spawn chances, and
 * enemy squad compositions with a separate boss composition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Chapter level data.
///
/// This represents the various
/// levels of data in a chapter.
/// </summary>
[System.Serializable]
[XmlRoot("Chapter")]
public class DataObjectChapter : DataObject
{
    [XmlAttribute("ID")]
    public int id;
    [XmlAttribute("Code")]
    public string code;

    [XmlElement("ComingFromCamp")]
    public DataObjectLevel levelComingFromCamp;

    [XmlElement("LastLevel")]
    public DataObjectLevel lastLevel;

    [XmlElement("MainTrack")]
    public DataObjectChapterTrack mainTrack;

    [XmlElement("TopBranch")]
    public DataObjectChapterTrack topBranch;

    [XmlElement("BottomBranch")]
    public DataObjectChapterTrack bottomBranch;

    [XmlArray("SpawnChances")]
    [XmlArrayItem("SpawnChance", typeof(ChapterSpawnChance))]
    public List<ChapterSpawnChance> spawnChances = new List<ChapterSpawnChance>();

    [XmlArray("EnemySquadCompositions")]
    [XmlArrayItem("EnemySquadComposition", typeof(DataObjectEnemySquadComposition))]
    public List<DataObjectEnemySquadComposition> enemySquadCompositions = new List<DataObjectEnemySquadComposition>();

    [XmlElement("BossSquadComposition")]
    public DataObjectEnemySquadComposition bossSquadComposition = new();

    public float GetSpawnChance(int chapterNumber, ContentScope scope)
    {
        // Looks up the entry matching both scope and chapter number. With no match it logs an
        // error and returns 0; with duplicates, the first in list order wins.
        if ( !spawnChances.Any(x => x.scope == scope && x.chapter == chapterNumber) )
        {
            Debug.LogError($"[{nameof(DataObjectChapter)}] Chapter {code} has no drop chance for scope {scope}");
            return 0;
        }

        return spawnChances.First(x => x.scope == scope && x.chapter == chapterNumber).chance;
    }
}

// MAIN TRACK
[System.Serializable]
[XmlRoot("Track")]
public class DataObjectChapterTrack : DataObject
{
    [XmlAttribute("Code")]
    public string code;

    [XmlArray("Levels")]
    [XmlArrayItem("Level", typeof(DataObjectLevel))]
    public List<DataObjectLevel> levels = new List<DataObjectLevel>();
}
