/*
 * XML data for a battle's sequence. It adds a turn-system element to the base sequence data, and
 * that turn-system type declares no fields of its own.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;

// ************************************
//  BATTLE SEQUENCE
// ************************************
[System.Serializable]
[XmlRoot("BattleSequence")]
public class DataObjectBattleSequence : DataObjectSequence
{
    [XmlElement("TurnSystem", typeof(DataObjectBattleTurnSystem))]
    public DataObjectBattleTurnSystem TurnSystem;
}

[System.Serializable]
[XmlRoot("TurnSystem")]
public class DataObjectBattleTurnSystem : DataObject
{
}
