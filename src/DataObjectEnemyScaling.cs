/*
 * XML shape of saved enemy scaling: an EnemyScaling root with a BasePower element and a
 * ScalableValues array of ScaledValue items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("EnemyScaling")]
public class DataObjectEnemyScaling : DataObject
{

    [XmlElement("BasePower")]
    public float basePower;

    [XmlArray("ScalableValues")]
    [XmlArrayItem("ScaledValue", typeof(DataObjectValueScalingExponential))]
    public List<DataObjectValueScalingExponential> scalableValuesExponential = new List<DataObjectValueScalingExponential>();
}
