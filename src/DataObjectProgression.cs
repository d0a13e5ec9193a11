/*
 * Holds cross-run progression, which XmlSerializer writes under a Progression root: a cumulative
 * score, counts of runs started and won, total playtime in hours, and lists of game cycles,
 * per-character module unlock tables, global module unlocks and camp structure controllers. Each
 * list starts out empty, so a new profile can be added to without a null check. Each XmlArrayItem
 * names the child element and binds it to its element type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("Progression")]
public class DataObjectProgression : DataObject
{
    [XmlElement("TotalScore")]
    public int TotalScore;
    /// <summary>
    /// Written to XML as RunsStarted, not under the field's name.
    /// </summary>
    [XmlElement("RunsStarted")]
    public int TotalRunsStarted;
    [XmlElement("RunsWon")]
    public int RunsWon;
    [XmlElement("TotalPlaytimeInHours")]
    public float TotalPlaytimeInHours;
    [XmlArray("GameCycles"), XmlArrayItem("GameCycle", typeof(DataObjectGameCycle))]
    public List<DataObjectGameCycle> GameCycles = new List<DataObjectGameCycle>();
    [XmlArray("CharacterModuleUnlockTables"), XmlArrayItem("CharacterModuleUnlockTable", typeof(DataObjectCharacterModuleUnlockController))]
    public List<DataObjectCharacterModuleUnlockController> CharacterModuleUnlockTables = new List<DataObjectCharacterModuleUnlockController>();
    [XmlArray("GlobalModuleUnlocks"), XmlArrayItem("GlobalModuleUnlock", typeof(DataObjectModuleUnlock))]
    public List<DataObjectModuleUnlock> GlobalModuleUnlockData = new List<DataObjectModuleUnlock>();
    [XmlArray("CampStructures"), XmlArrayItem("CampStructure", typeof(DataObjectCampStructureUnlockController))]
    public List<DataObjectCampStructureUnlockController> CampStructureUnlockControllers = new List<DataObjectCampStructureUnlockController>();
}
