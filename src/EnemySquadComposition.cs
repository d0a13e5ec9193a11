using System;
using System.Collections.Generic;

/// <summary>
/// Composition of an enemy squad: enemy options, squad patterns, rating conditions and spawn chances.
/// </summary>
[Serializable]
public class EnemySquadComposition
{
    /// <summary>
    /// Selects which squad configuration variant is used; it is only stored here.
    /// </summary>
    public string code; // specify which squad configuration variant is chosen in Brick

    public List<EnemyOption> enemyOption = new List<EnemyOption>();

    public List<SquadPattern> patterns = new List<SquadPattern>();

    public List<BattleRatingConditions> ratingConditions = new List<BattleRatingConditions>();

    /// <summary>
    /// Chances per chapter that a given character appears in this squad.
    /// </summary>
    public List<ChapterSpawnChance> spawnChances = new List<ChapterSpawnChance>();
}
