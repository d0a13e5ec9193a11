using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Each battle is associated with @Chapter. The chapter defines a probability for the appearance of certain @Character s in this battle, in the @ChapterSpawnChance#
/// </summary>
[CreateAssetMenu(fileName = "ChapterConfig", menuName = "Zaltavel Computergrafik/Enemies/Chapter Configuration")]
public class ChapterConfig: ScriptableObject
{
    /// <summary>
    /// Chapter-wide appearance chances for characters, separate from the per-composition chances.
    /// </summary>
    public List<ChapterSpawnChance> spawnChances = new List<ChapterSpawnChance>(); //list of chances that a certain character occurs in chapter

    public string code; // used to specify which squad configuration variant is chosen in Brick, or to specify target selection algorithm

    /// <summary>
    /// Marked as nullable although the field starts with an empty instance, so chapters without a
    /// boss may set it to null.
    /// </summary>
    [CanBeNull] public DataObjectEnemySquadComposition bossSquadComposition = new DataObjectEnemySquadComposition();

    public List<DataObjectEnemySquadComposition> enemySquadCompositions = new List<DataObjectEnemySquadComposition>();
}
