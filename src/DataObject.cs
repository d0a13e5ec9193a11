/*
 * Base class for XML persistence of game data. Serialize turns the instance into an in-memory
 * document and returns its root element. SerializeToPath writes a chosen type to a UTF-8 file. The
 * static methods rebuild an object from a Unity TextAsset or a string, and the caller casts the
 * result.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;//character encoding
using UnityEngine;

/// <summary>
/// Example: 
/// DataObjectCharacter dc = (DataObjectCharacter)DataObject.DeserializeFromFile(xmlFile, typeof(DataObjectCharacter));
/// </summary>
[System.Serializable]
public class DataObject : System.ICloneable {
    #region Public Serialization Methods
    public XmlElement Serialize() {
        XmlDocument doc = new XmlDocument();
        // The writer appends straight into doc, and disposing it at the end of the using block
        // completes the document before DocumentElement is read.
        using(XmlWriter writer = doc.CreateNavigator().AppendChild()) {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(writer, this);
        }
        return doc.DocumentElement;
    }
    ///Saves the object in a file path. Example: "C:\Settings.xml"
    ///Example: serializeToPath(path, typeof(DataObjectCharacter));
    public virtual void SerializeToPath(string path, Type type){
        // The type passed in, not this object's runtime type, decides the root element and which
        // members are written.
        XmlSerializer serializer = new XmlSerializer(type);
        // Passing false overwrites any existing file at path instead of appending to it.
        using(StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding("UTF-8"))){
            serializer.Serialize(sw, this);
        }
    }
    #endregion
    #region Static Deserialization Methods
    ///Example:
    ///DataObjectCharacter dc = (DataObjectCharacter)DataObject.DeserializeFromFile(xmlFile, typeof(DataObjectCharacter));
    public static object DeserializeFromFile(TextAsset xmlFile, System.Type type){
        return DeserializeFromText(xmlFile.text, type);
    }
    public static object DeserializeFromText(string xmlstring, System.Type type){
        XmlSerializer serializer = new XmlSerializer(type);
        // The reader skips DTDs and has no resolver, so it fetches no external entities.
        using (StringReader textReader = new StringReader(xmlstring))
        using (XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
        {
            object output = serializer.Deserialize(xmlReader);
            if(output == null){
                Debug.LogError("[DataObject] No deserialized object");
                return null;
            }
            else return output;
        }
    }
    #endregion


    //Clone returns a memberwise copy but does not clone attributes
    public virtual object Clone() {
        // Fields are copied shallowly, so lists such as chapters or sockets stay shared with the
        // original.
        return this.MemberwiseClone();
    }
}
