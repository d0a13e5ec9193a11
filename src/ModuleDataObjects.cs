using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Represents a module with all the various settings for a
/// single instance of a module within the game.
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "Module")]
public class DataObjectModule : DataObjectEntity
{
    /// <summary>
    /// File name of the module, written as an attribute.
    /// </summary>
    [XmlAttribute("FileName")]
    public string fileName;

    /// <summary>
    /// Each config is null when its element is missing from the XML.
    /// </summary>
    [XmlElement("Settings", typeof(DataObjectModuleSettings))]
    public DataObjectModuleSettings Settings;
    
    [XmlElement("GravitonChargeConfig", typeof(DataObjectGravitonChargeConfig))]
    public DataObjectGravitonChargeConfig ChargeConfig;
    
    [XmlElement("TradingConfig", typeof(DataObjectModuleTrading))]
    public DataObjectModuleTrading TradingConfig;
    
    [XmlElement("ModificationConfig", typeof(DataObjectModificationConfig))]
    public DataObjectModificationConfig ModificationConfig;

    [XmlElement("SocketPlacement", typeof(DataObjectModuleSocketPlacement))] 
    public DataObjectModuleSocketPlacement ModuleSocketConfig;

    [XmlElement("JackColorRandomization")]
    public JackColorRandomization JackColorRandomization;
    
    [XmlElement("DurabilityConfig", typeof(DataObjectModuleDurability))] 
    public DataObjectModuleDurability ModuleDurability;
    
    /// <summary>
    /// Input and output jacks share the Jack element name but live in separate arrays.
    /// </summary>
    [XmlArray("InputJacks")]
    [XmlArrayItem("Jack", typeof(DataObjectJack))]
    public List<DataObjectJack> InputJacks = new List<DataObjectJack>();
    
    [XmlArray("OutputJacks")]
    [XmlArrayItem("Jack", typeof(DataObjectJack))]
    public List<DataObjectJack> OutputJacks = new List<DataObjectJack>();
    
    [XmlArray("StatusEffects")]
    [XmlArrayItem("StatusEffect", typeof(DataObjectStatusEffect))]
    public List<DataObjectStatusEffect> StatusEffects = new List<DataObjectStatusEffect>();
}

/// <summary>
/// Represents the durability of a module.
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "DurabilityConfig")]
public class DataObjectModuleDurability : DataObject
{
    /// <summary>
    /// Durability and its maximum are independent ints; nothing here keeps one at or below the
    /// other.
    /// </summary>
    [XmlElement("MaxDurability")]
    public int maxDurability;

    [XmlElement("Durability")]
    public int durability;
}

/// <summary>
/// Represents a single rack/amount of sockets available.
/// A rack of sockets could be given to either a character
/// or objects.
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "ModuleRack")]
public class DataObjectModuleRack : DataObject
{
    /// <summary>
    /// Socket list of the rack; it starts empty rather than null.
    /// </summary>
    [XmlArray("ModuleSockets")]
    [XmlArrayItem("Socket", typeof(DataObjectSocketModule))]
    public List<DataObjectSocketModule> sockets = new List<DataObjectSocketModule>();
}

/// <summary>
/// Represents module settings.
/// This includes for instance it shouldn't be
/// transmogrified, salvaged or dumped.
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "Settings")]
public class DataObjectModuleSettings : DataObject
{
    /// <summary>
    /// Each flag defaults to false, so a module allows every action unless the XML blocks it.
    /// </summary>
    [XmlElement("CannotBeTransmogrified")]
    public bool CannotBeTransmogrified;

    [XmlElement("CannotBeSalvaged")]
    public bool CannotBeSalvaged;

    [XmlElement("CannotBeTrashed")]
    public bool CannotBeTrashed;

    [XmlElement("CannotBeSacrificed")]
    public bool CannotBeSacrificed;
}

/// <summary>
/// Represents if a module can be associated with given slots
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "SocketPlacement")]
public class DataObjectModuleSocketPlacement : DataObject
{
}

// ************************************
//  MODULE TRADING
// ************************************

/// <summary>
/// Represents a module down for losing, exchanging, gifting in quest etc
/// </summary>
[System.Serializable]
[XmlRoot(ElementName = "TradingConfig")]
public class DataObjectModuleTrading : DataObject
{
    [XmlElement("BelongsToPlayer")]
    public bool belongsToPlayer;

    [XmlElement("NotNegotiable")]
    public bool notNegotiable;

    /// <summary>
    /// Treasure class ID, an int like TreasureClassID in loot selection.
    /// </summary>
    [XmlElement("TreasureClass")]
    public int treasureClass;

    [XmlElement("Rarity")]
    public ModuleRarity rarity;

    /// <summary>
    /// Whole-number price adjustment; its unit is not set here.
    /// </summary>
    [XmlElement("PriceModifier")]
    public int priceModifier;
}

// ************************************
//  MODULE UNLOCK
// ************************************

/// <summary>
/// Class that represents a module unlock path in the game
/// This tracks all unlocks we have, and are working towards by storing the current points
/// and the module config
/// </summary>
[System.Serializable]
[XmlRoot("ModuleUnlock")]
public class DataObjectModuleUnlock : DataObject
{
    /// <summary>
    /// Names the module config that the unlock points go toward.
    /// </summary>
    [XmlAttribute("ModuleConfig")]
    public string ModuleConfig;

    /// <summary>
    /// Points gathered so far; defaults to zero.
    /// </summary>
    [XmlAttribute("CurrentUnlockPoints")]
    public int CurrentUnlockPoints;
}
