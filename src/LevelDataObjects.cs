using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Represent an individual level.
///
/// A level contains the type of level and the payload data to specify the
/// actual data.
/// </summary>
[System.Serializable]
public class DataObjectLevel : DataObject
{
    /// <summary>
    /// A level normally fills one content element (battle, happening, store or camp visit); the
    /// others stay null.
    /// </summary>
    [XmlAttribute("ID")]
    public int id;
    
    /// <summary>
    /// Stored as an attribute holding the enum member name.
    /// </summary>
    [XmlAttribute("Completion")]
    public LevelCompletionStatus completionStatus;

    [XmlElement("Battle")]
    public DataObjectLevelContentBattle battle;

    [XmlElement("Happening", typeof(DataObjectLevelContentHappening))]
    public DataObjectLevelContentHappening happening;

    [XmlElement("StoreModular", typeof(DataObjectLevelContentStoreModular))]
    public DataObjectLevelContentStoreModular storeModular;

    [XmlElement("CampVisit", typeof(DataObjectLevelContentCampVisit))]
    public DataObjectLevelContentCampVisit campVisit;
}

/// <summary>
///  Root abstract class of possible level content.
/// </summary>
[System.Serializable]
[XmlRoot("LevelContent")]
public class DataObjectLevelContent : DataObject
{
}

// ************************************
//  BATTLE
// ************************************
/// <summary>
/// This represents the different battles within the game.
/// </summary>
[System.Serializable]
[XmlRoot("Battle")]
public class DataObjectLevelContentBattle : DataObjectLevelContent
{
    [XmlElement("EnemySquad")]
    public DataObjectEnemySquad enemySquad;

    [XmlElement("LootConfig")]
    public DataObjectBattleLootConfig lootConfig;
    
    /// <summary>
    /// Display and phasing flags default to false, so they are only set when the attribute is
    /// present.
    /// </summary>
    [XmlAttribute("IsBossBattle")]
    public bool isBossBattle;

    [XmlAttribute("DontShowRating")]
    public bool dontShowRating;
    
    [XmlAttribute("DontShowTimeline")]
    public bool dontShowTimeline;

    /// <summary>
    /// Battle-wide counterpart of the combatant flag with the same name.
    /// </summary>
    [XmlAttribute("DontRandomizeInitialPhasing")]
    public bool dontRandomizeInitialPhasing;

    [XmlElement("BattleSequence")]
    public DataObjectBattleSequence battleSequence;
}

/// <summary>
/// This represents a visit to the camp within the game.
/// </summary>
[System.Serializable]
[XmlRoot("CampVisit")]
public class DataObjectLevelContentCampVisit : DataObjectLevelContent
{
}

/// <summary>
/// This represents a 'happening' within the game.
/// </summary>
[System.Serializable]
[XmlRoot("Happening")]
public class DataObjectLevelContentHappening : DataObjectLevelContent
{
    [XmlAttribute("Code")]
    public string code;

    /// <summary>
    /// Same lookup as the chapter version, using the ScopeManager scope. With no match it logs and
    /// returns 0; the log text says "Chapter" although it prints the happening code.
    /// </summary>
    public float GetSpawnChance(int chapterNumber)
    {
        if ( !spawnChances.Any(x => x.scope == BasicManager<ScopeManager>.instance.ContentScope && x.chapter == chapterNumber) )
        {
            Debug.LogError($"[{nameof(DataObjectLevelContentHappening)}] Chapter {code} has no drop chance for scope {BasicManager<ScopeManager>.instance.ContentScope}");
            return 0;
        }

        return spawnChances.First(x => x.scope == BasicManager<ScopeManager>.instance.ContentScope && x.chapter == chapterNumber).chance;
    }

    [XmlArray("SpawnChances")]
    [XmlArrayItem("SpawnChance", typeof(ChapterSpawnChance))]
    public List<ChapterSpawnChance> spawnChances = new List<ChapterSpawnChance>();
}

// ************************************
//  STORE
// ************************************

/// <summary>
/// This represents a 'store' within the game.
/// </summary>
[System.Serializable]
[XmlRoot("StoreModular")]
public class DataObjectLevelContentStoreModular : DataObjectLevelContent
{
    /// <summary>
    /// Modules for sale at this store, in XML order.
    /// </summary>
    [XmlArray("Modules")]
    [XmlArrayItem("Module", typeof(DataObjectModule))]
    public List<DataObjectModule> moduleData = new List<DataObjectModule>();
}

// ************************************
//  MODULE / INVENTORY DATA
// ************************************

/// <summary>
///  This class holds the various module fileNames and indices used for battles to store
///  the module data used by the loot system to grant rewards
/// </summary>
[System.Serializable]
[XmlRoot("DataObjectLootSelection")]
public class DataObjectLootSelection : DataObject
{
    /// <summary>
    /// Grade and treasure class settings for one set of loot rewards.
    /// </summary>
    [XmlAttribute("Grade")]
    public LootGrade grade;

    [XmlAttribute("TreasureClass")]
    public int TreasureClassID;

    [XmlAttribute("TreasureClassBonus")]
    public int TreasureClassIDBonus;

    [XmlArray("Modules")]
    [XmlArrayItem("Module", typeof(DataObjectModule))]
    public List<DataObjectModule> ModuleData = new List<DataObjectModule>();

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create instances.
    /// </summary>
    public DataObjectLootSelection()
    {
    }

    /// <summary>
    /// Bonus defaults to 0, so new LootSelection(grade, 3) gets treasure class 3 with no bonus.
    /// </summary>
    public DataObjectLootSelection(LootGrade grade, int treasureClassID, int treasureClassIDBonus = 0)
    {
        this.grade = grade;
        this.TreasureClassID = treasureClassID;
        this.TreasureClassIDBonus = treasureClassIDBonus;
    }
}
