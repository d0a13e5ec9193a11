/*
 * XML data for enemy squads at two stages. A composition describes the possible squads for an
 * encounter through patterns, enemy options, rating conditions, positions and per-scope spawn
 * chances. DataObjectEnemySquad records one concrete squad with its pattern code, power points,
 * handicap, rating conditions, positions and enemy list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Represents a specific encounter composition, containing
/// various possibilities of enemy squad compositions, and
/// settings for enemies. 
/// </summary>
[System.Serializable]
public class DataObjectEnemySquadComposition : DataObject
{
    [XmlAttribute("Code")]
    public string code;

    [XmlElement("RatingConditions", typeof(BattleRatingConditions))]
    [FormerlySerializedAs( "gradingConditions" )]
    public BattleRatingConditions ratingConditions;

    [XmlElement("PhysicalPositionData", typeof(PhysicalPositionData))]
    public PhysicalPositionData physicalPositionData;

    public float GetSpawnChance(int chapterNumber)
    {
        // The scope comes from the ScopeManager's current ContentScope, so the same composition
        // can give a different chance per scope. With entries for scope A chapter 2 at 0.3 and
        // scope B chapter 2 at 0.1, chapter 2 under scope B returns 0.1.
        if ( !spawnChances.Any(x => x.scope == BasicManager<ScopeManager>.instance.ContentScope &&
                                                           x.chapter == chapterNumber) )
        {
            Debug.LogError($"[{nameof(DataObjectEnemySquadComposition)}] EnemySquad {code} has no spawn chance for " +
                           $"scope {BasicManager<ScopeManager>.instance.ContentScope} and chapter number {chapterNumber}");
            // A missing entry logs an error and yields 0 rather than throwing; when several
            // entries match, the first one wins.
            return 0;
        }

        return spawnChances.First(x => x.scope == BasicManager<ScopeManager>.instance.ContentScope && x.chapter == chapterNumber).chance;
    }

    [XmlArray("SpawnChances")]
    [XmlArrayItem("SpawnChance", typeof(ChapterSpawnChance))]
    public List<ChapterSpawnChance> spawnChances = new List<ChapterSpawnChance>();

    [XmlArray("Patterns")]
    [XmlArrayItem("Pattern", typeof(SquadPattern))]
    public List<SquadPattern> patterns = new List<SquadPattern>();

    [XmlArray("Enemies")]
    [XmlArrayItem("EnemyOption", typeof(EnemyOption))]
    public List<EnemyOption> enemyOptions = new List<EnemyOption>();
}

/// <summary>
/// Represents an instance of an enemy squad.
/// This squad can either be generated based on the level
/// design, or through the pattern system.
/// </summary>
[System.Serializable]
[XmlRoot("EnemySquad")]
public class DataObjectEnemySquad : DataObject
{
    [XmlAttribute("Code")]
    public string code;

    [XmlAttribute("Pattern")]
    public string patternCode;

    /// <summary>
    /// Power point totals are floats, and the squad component copies them straight into its own
    /// fields.
    /// </summary>
    [XmlAttribute("TotalPowerPoints")]
    public float totalPowerPoints;

    [XmlAttribute("RemainingPowerPoints")]
    public float remainingPowerPoints;

    [XmlAttribute("BattleRatingHandicap")]
    public int battleRatingHandicap;

    [XmlElement("RatingConditions", typeof(BattleRatingConditions))]
    public BattleRatingConditions ratingConditions;

    [XmlElement("PhysicalPositionData", typeof(PhysicalPositionData))]
    public PhysicalPositionData physicalPositionData;

    [XmlArray("Enemies")]
    [XmlArrayItem("Enemy", typeof(DataObjectEnemy))]
    public List<DataObjectEnemy> enemies = new List<DataObjectEnemy>();
}
