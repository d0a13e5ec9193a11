/*
 * Maps an Action root element onto DataObjectEntity and adds no members.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using FMODUnity;

    [System.Serializable]
    [XmlRootAttribute("Action")]
    public class DataObjectAction : DataObjectEntity{
    }
