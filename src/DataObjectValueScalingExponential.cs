/*
 * Saved state of one exponential value scaling, with its code and locked flag stored as XML
 * attributes.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("ScaledValue")]
public class DataObjectValueScalingExponential : DataObject
{
    [XmlAttribute("Code")]
    public string code;
    [XmlAttribute("Locked")]
    public bool locked;
    [XmlElement("CurrentPoints")]
    public float currentPoints;
    [XmlElement("Factor")]
    public float factor;

    public float PointsForUpgrade()
    {
        // Cost is currentPoints * (factor - 1). For example, 100 points at factor 1.5 cost 50, and
        // a factor of 1 costs 0.
        return currentPoints * factor - currentPoints;
    }

    public bool CanBeUpgraded(float scalingPoints)
    {
        return scalingPoints >= this.PointsForUpgrade();
    }
}
