using System.Xml.Serialization;
using UnityEngine.Serialization;

// ************************************
//  GAME CYCLE
// ************************************

/// <summary>
/// Contain the data for a game cycle. This stores
/// the current progression in the game, score and
/// other data.
/// </summary>
[System.Serializable]
public class DataObjectGameCycle : DataObject
{
    /// <summary>
    /// Game cycle counters; each is written as an attribute and defaults to zero.
    /// </summary>
    [XmlAttribute("ID")]
    public int ID;

    [XmlAttribute("CurrentScore")]
    public int CurrentScore;

    /// <summary>
    /// Counts the runs started in this cycle.
    /// </summary>
    [XmlAttribute("RunsStarted")] public int RunsStarted;
}
