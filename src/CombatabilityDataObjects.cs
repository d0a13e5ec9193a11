using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

// ************************************
//  STACKED GRAVITON CHARGE
// ************************************

/// <summary>
/// Class that gives a data object for Gravitonic charge, represents the charge level of a given entity
/// and the maximum available charge
/// </summary>
[System.Serializable]
[XmlRoot("GravitonicCharge")]
public class DataObjectGravitonChargeConfig : DataObject
{
    /// <summary>
    /// Charge value plus a whole-number cap on it.
    /// </summary>
    [XmlElement("Value")]
    public DataObjectValue chargeValue;

    [XmlElement("MaxCharge")]
    public int maxCharge;
}

// ************************************
//  HP/HEALTH DATA OBJECTS
// ************************************
[System.Serializable]
[XmlRoot("HPConfig")]
public class DataObjectHPConfig : DataObject
{
    /// <summary>
    /// Stored separately from CurrentHP, so the two can disagree if one is edited alone.
    /// </summary>
    [XmlElement("IsDead")]
    public bool isDead;
    
    [XmlElement("CurrentHP")]
    public int currentHP;

    /// <summary>
    /// Maximum HP comes from a DataObjectValue, while current HP is a plain int.
    /// </summary>
    [XmlElement("Value")]
    public DataObjectValue maxHPValue;
}

// ************************************
//  INPUT JACK
// ************************************

/// <summary>
/// Input Jack functionality configuration, functionality hidden within engine code
/// </summary>
[System.Serializable]
[XmlRoot("InputJackConfig")]
public class DataObjectInputJackConfig : DataObject
{
}

// ************************************
//  JACK
// ************************************

/// <summary>
/// Represents a single Jack, their color and attached status effect
/// </summary>
[System.Serializable]
[XmlRoot("Jack")]
public class DataObjectJack : DataObject
{
    /// <summary>
    /// Jack color is a child element here, while boons store color as an attribute.
    /// </summary>
    [XmlAttribute("ID")]
    public int id;

    [XmlElement("Color")]
    public string Color;

    /// <summary>
    /// Starts empty rather than null; filled from StatusEffect elements.
    /// </summary>
    [XmlArray("StatusEffects")]
    [XmlArrayItem("StatusEffect", typeof(DataObjectStatusEffect))]
    public List<DataObjectStatusEffect> statusEffects = new List<DataObjectStatusEffect>();
}

// ************************************
//  ATTACK POWER
// ************************************

/// <summary>
/// Attack points for characters, used for calculating
/// damage and eventually scaling difficulty
/// </summary>
[System.Serializable]
[XmlRoot("PowerConfig")]
public class DataObjectPowerConfig : DataObject
{
    /// <summary>
    /// Current and maximum power are independent ints; nothing here keeps current at or below max.
    /// </summary>
    [XmlElement("CurrentPower")]
    public int currentPower;

    [XmlElement("MaxPower")]
    public int maxPower;
}
