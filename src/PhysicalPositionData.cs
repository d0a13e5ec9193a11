/*
 * XML-serializable slot positions that EnemySquadPhysicalPositionConfig uses for a lone member and
 * for the first four squad members.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class PhysicalPositionData
{
    [XmlElement("PositionSolo")] public SerializableVector3 positionSolo;
    [XmlElement("PositionZero")] public SerializableVector3 positionZero;
    [XmlElement("PositionOne")] public SerializableVector3 positionOne;
    [XmlElement("PositionTwo")] public SerializableVector3 positionTwo;
    [XmlElement("PositionThree")] public SerializableVector3 positionThree;

    public bool IsValid()
    {
        // The data counts as valid if any slot differs from the zero vector, so a set of all-zero
        // positions is invalid.
        return positionSolo != Vector3.zero || positionZero != Vector3.zero || positionOne != Vector3.zero || positionTwo != Vector3.zero || positionThree != Vector3.zero;
    }
}
