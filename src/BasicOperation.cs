/*
 * Base for operations: it holds a serialized SequenceLog that LogLine writes to, and its Perform
 * does nothing until a subclass overrides it.
 */
using System;
using UnityEngine;

[Serializable]
public class BasicOperation : IHasLog
{
    [SerializeField] protected SequenceLog sequenceLog = new SequenceLog();
    public SequenceLog Log => sequenceLog;

    public void LogLine(string newLine, LogType logType = LogType.status)
    {
        Log.Log(newLine, logType);
    }

    public virtual void Perform()
    {
    }
}
