/*
 * Defines the serializable shapes of a saved run and its parts for XmlSerializer. A run groups
 * world, economy, backpack, squad, difficulty, handicap and score data with the elapsed time. The
 * smaller records describe dice rolls, scaling, sequences, sockets, lifetime stats, status effects
 * and bounded values. These classes only declare fields and how they map to elements or
 * attributes; the only code is DataObjectValue's two constructors. Lists start out empty, so newly
 * built objects can be filled at once.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("Roll")]
public class DataObjectRoll : DataObject
{
    /// <summary>
    /// Both the die and the modifier reuse DataObjectValue, so each carries a value together with a
    /// min and max.
    /// </summary>
    [XmlElement("Die")]
    public DataObjectValue die;
    [XmlElement("Modifier")]
    public DataObjectValue modifier;
}

[Serializable]
[XmlRoot("Run")]
public class DataObjectRun : DataObject
{
    [XmlAttribute("Version")]
    public int version;
    [XmlElement("World")]
    public DataObjectWorld world;
    [XmlElement("Economy")] 
    public DataObjectEconomy economy;
    [XmlElement("Backpack")]
    public DataObjectBackpack backpack;
    [XmlElement("PlayerSquad")]
    public DataObjectPlayerSquad playerSquad;
    [XmlElement("Difficulty")]
    public int Difficulty;
    [XmlElement("Handicap")]
    public DataObjectRunHandicap Handicap;
    [XmlElement("RunScoreData")]
    public DataObjectRunScoreData RunScoreData;
    
    /// <summary>
    /// Elapsed run time in seconds; the score record keeps its own playtime in hours.
    /// </summary>
    [XmlElement("TimeInSeconds")]
    public float timeInSeconds;
}

[Serializable]
[XmlRoot("RunHandicap")]
public class DataObjectRunHandicap : DataObject
{
    /// <summary>
    /// Plain integer offsets stored with the run. DifficultyConfiguration declares static battle
    /// rating and storm modifiers with matching names.
    /// </summary>
    [XmlElement("BattleRatingHandicap")]
    public int BattleRatingHandicap;
    [XmlElement("StormModifier")]
    public int StormModifier;
    [XmlElement("ReviveCostHandicap")]
    public int ReviveCostHandicap;
}

[Serializable]
[XmlRoot("RunScoreData")]
public class DataObjectRunScoreData : DataObject
{
    [XmlElement("DifficultyConfiguration")]
    public int DifficultyConfiguration;
    [XmlElement("Character1Code")]
    public string Character1Code;
    [XmlElement("Character2Code")]
    public string Character2Code;
    [XmlElement("ScorePointsFromLevels")]
    public int ScorePointsFromLevels;
    [XmlElement("ScorePointsFromBosses")]
    public int ScorePointsFromBosses;
    [XmlElement("PlayTimeInHours")]
    public float PlayTimeInHours;
}

[Serializable]
[XmlRoot("Scaling")]
public class DataObjectScalingData : DataObject
{
    [XmlAttribute("CurrentPoints")]
    public float currentPoints;
    [XmlAttribute("Factor")]
    public float factor;
}

[Serializable]
[XmlRoot("Sequence")]
public class DataObjectSequence : DataObject {
    [XmlAttribute("Code")] 
    public string code;
    /// <summary>
    /// Has no XmlElement attribute, so XmlSerializer writes this public field as an element named
    /// log.
    /// </summary>
    public string log;
    
}

[Serializable]
[XmlRoot("Socket")]
public class DataObjectSocketModule : DataObject
{
    [XmlAttribute("ID")]
    public int id;
    [XmlElement("Module")]
    public DataObjectModule module;
}

/// <summary>
/// Unlike the other records here it has no DataObject base class, so it cannot be passed where a
/// DataObject is expected.
/// </summary>
[Serializable]
[XmlRoot("Stats")]
public class DataObjectStats
{
    [XmlElement("BattlesWon")]
    public int BattlesWon;
    [XmlElement("BattlesLost")]
    public int BattlesLost;
    [XmlElement("RunsWon")]
    public int RunsWon;
    [XmlElement("RunsLost")]
    public int RunsLost;
    [XmlElement("EnemiesKilled")]
    public int EnemiesKilled;
    [XmlElement("DamageDealtToEnemies")]
    public int DamageDealtToEnemies;
    [XmlElement("DamageReceived")]
    public int DamageReceived;
    [XmlElement("PlasmaCollected")]
    public int PlasmaCollected;
    [XmlElement("ModulesConstructed")]
    public int ModulesConstructed;
    [XmlElement("EnergyGenerated")]
    public int EnergyGenerated;
    [XmlElement("ModulesDestroyed")]
    public int ModulesDestroyed;
    [XmlElement("PointsHealed")]
    public int PointsHealed;
    [XmlElement("StoryProgression")]
    public int StoryProgression;
    [XmlElement("LevelsCompleted")]
    public int LevelsCompleted;
}

[Serializable]
[XmlRoot("StatusEffect")]
public class DataObjectStatusEffect : DataObjectEntity
{
    [XmlElement("DurationConfig")]
    public DataObjectDurationConfig durationConfig;
    
    /// <summary>
    /// Carries both an XML mapping and Unity's SerializeReference. Unity's own serializer stores
    /// the boon as a managed reference and keeps its concrete subtype, while XmlSerializer maps it
    /// under the Boon element.
    /// </summary>
    [XmlElement("Boon")]
    [SerializeReference]
    public DataObjectBoon boon;
    
    [XmlElement("IsPartOfPrefab")]
    public bool isPartOfPrefab;
}

[Serializable]
[XmlRoot("StatusEffectBucket")]
public class DataObjectStatusEffectBucket : DataObject
{
    [XmlArray("StatusEffects"), XmlArrayItem("StatusEffect", typeof(DataObjectStatusEffect))]
    public List<DataObjectStatusEffect> statusEffects = new List<DataObjectStatusEffect>();
}

[Serializable]
[XmlRoot("Value")]
public class DataObjectValue : DataObject
{
    [XmlAttribute("Name")] 
    public string name;
    
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create instances while reading.
    /// </summary>
    public DataObjectValue()
    {
    }

    /// <summary>
    /// Sets only value; name stays null and min and max stay 0. Example: new DataObjectValue(40)
    /// serializes with Value 40, Min 0 and Max 0.
    /// </summary>
    public DataObjectValue(int value)
    {
        this.value = value;
    }

    [XmlElement("Value")]
    public int value;

    [XmlElement("Min")]
    public int min;
    [XmlElement("Max")]
    public int max;
}

[Serializable]
[XmlRoot("World")]
public class DataObjectWorld : DataObject
{
    [XmlElement("CurrentAct")]
    public int currentAct;
    /// <summary>
    /// The current level is kept as a string ID, while the act is an integer.
    /// </summary>
    [XmlElement("CurrentLevel")]
    public string currentLevelID;

    [XmlArray("Acts"), XmlArrayItem("Act", typeof(DataObjectAct))]
    public List<DataObjectAct> acts = new List<DataObjectAct>();
}
