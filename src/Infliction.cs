/*
 * Base asset for an effect aimed at a target, with its own log, a source, and a flag for
 * projecting it onto the timeline. The target is stored as a Basic field so Unity can serialize
 * it, and each assignment is logged.
 */
using System;
using UnityEngine;

[Serializable]
public class Infliction : ScriptableObject, IHasLog
{
    [SerializeField] protected SequenceLog _sequenceLog = new();
    
    public InflictionSource inflictionSource;
    
    #region Log
    public SequenceLog Log => _sequenceLog;

    public void LogLine(string newLine, LogType logType = LogType.status)
    {
        Log.Log(newLine, logType);
    }
    
    [SerializeField] protected Basic _target;

    public IInflictable Target
    {
        get => _target as IInflictable;
        set
        {
            // A value that is not a Basic is stored as null. The getter likewise returns null when
            // the stored Basic is not an IInflictable.
            _target = value as Basic;
            if (_target)
            {
                LogLine($"Target set to {_target.Code}");
            }
            else
            {
                LogLine($"Target set to null");
            }
        }
    }
    #endregion
    public bool ProjectOntoTimeline;

    #region Refresh Name
    /// <summary>
    /// Empty by default; subclasses build their asset name here.
    /// </summary>
    public virtual void RefreshName()
    {
        
    }
    #endregion
}
