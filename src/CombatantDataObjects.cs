/*
 * XML data for characters and related progress. A character entry adds graviton charge, HP, turn
 * system and status effects to the entity's ID and code. A per-character controller, keyed by
 * character code, lists module unlock progress. The combatant turn system holds an initial phasing
 * value and a flag stored beside it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MEE_2D;
using UnityEngine;
using UnityEngine.Events;

// ************************************
//  CHARACTER
// ************************************

[System.Serializable]
public class DataObjectCharacter : DataObjectEntity
{
    [XmlElement("GravitonChargeConfig", typeof(DataObjectGravitonChargeConfig))]
    public DataObjectGravitonChargeConfig chargeConfig;

    [XmlElement("HPConfig", typeof(DataObjectHPConfig))]
    public DataObjectHPConfig hPConfig;

    [XmlElement("TurnSystem", typeof(DataObjectCombatantTurnSystem))]
    public DataObjectCombatantTurnSystem turnSystem;
    
    /// <summary>
    /// Starts empty, so a character whose XML has no status effects element still has a list to
    /// iterate.
    /// </summary>
    [XmlArray("StatusEffects")]
    [XmlArrayItem("StatusEffect", typeof(DataObjectStatusEffect))]
    public List<DataObjectStatusEffect> statusEffects = new List<DataObjectStatusEffect>();    
}

// ************************************
//  PLAYER
// ************************************

[System.Serializable]
[XmlRoot(ElementName = "ChraracterModuleUnlockController")]
public class DataObjectCharacterModuleUnlockController : DataObject
{
    [XmlAttribute("CharacterCode")]
    public string CharacterCode;
    
    [XmlArray("ModuleUnlocks")]
    [XmlArrayItem("ModuleUnlock", typeof(DataObjectModuleUnlock))]
    public List<DataObjectModuleUnlock> ModuleUnlockData = new List<DataObjectModuleUnlock>();
}

// ************************************
//  COMBATANT
// ************************************
[System.Serializable]
[XmlRoot("TurnSystem")]
public class DataObjectCombatantTurnSystem : DataObject
{
    [XmlElement("InitialPhasing")]
    public int initialPhasing;

    [XmlElement("DontRandomizeInitialPhasing")]
    public bool dontRandomizeInitialPhasing;
}
