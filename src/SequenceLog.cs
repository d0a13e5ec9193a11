/*
 * Append-only text log. Each entry goes on its own line with the upper-cased log type as a prefix,
 * e.g. "STATUS: Set Value to 5".
 */
using System;
using UnityEngine;

[Serializable]
public class SequenceLog
{
    [SerializeField, TextArea(6, 8)] public string log;
    
    public void Clear()
    {
        log = "";
    }

    public void Log(string newLog, LogType logType = LogType.status)
    {
        log += logType.ToString().ToUpper() + ": " + newLog + Environment.NewLine;
    }
}
