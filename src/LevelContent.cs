/*
 * Abstract base for what a level contains. Subclasses override Realize to start their sequence,
 * and override the two data methods to save and restore their own fields.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public abstract class LevelContent : MonoBehaviour, ISerializable
{
    public string code;

    [SerializeField,FormerlySerializedAs("level")]
    protected Level _level;

    #region Getters Setters
    public Level Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public Chapter Chapter
    {
        get { return this.Level.Chapter; }
    }

    public virtual bool CanBeReentered
    {
        get { return false; }
    }

    public virtual bool AllowsHealing
    {
        get { return false; }
    }
    #endregion Getters Setters

    public virtual void Realize()
    {

    }

    #region DataTransportation
    public virtual void EstablishFromDataObject(DataObject dataObject) { }

    /// <summary>
    /// Returns the given object only when it is a DataObjectLevelContent, otherwise null.
    /// </summary>
    public virtual DataObject ToDataObject(DataObject dataObject) { return dataObject as DataObjectLevelContent; }
    #endregion DataTransportation
}
