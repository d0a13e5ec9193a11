/*
 * Abstract XML base that gives entities an integer ID and a string code as attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public abstract class DataObjectEntity : DataObject
{
    [XmlAttribute("ID")]
    public int id;

    [XmlAttribute("Code")]
    public string code;
}
