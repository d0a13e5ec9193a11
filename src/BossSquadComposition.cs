using System;
using System.Collections.Generic;

/// <summary>
/// Each battle is associated with @Chapter. The chapter defines a probability for the appearance of certain @Character s in this battle, in the @ChapterSpawnChance#
/// </summary>
[Serializable]
public class BossSquadComposition
{
    /// <summary>
    /// A key that selects a squad variant; it is not used by this class.
    /// </summary>
    public string code; // specify which squad configuration variant is chosen in Brick (if rating or character dependent squad config exists)

    public List<EnemyOption> ChapterEnemyOption =
        new List<EnemyOption>(); //list of enemy options per chapter e.g. the probability to spawn with an ability replacement set

    public List<SquadPattern> patterns = new List<SquadPattern>();

    /// <summary>
    /// Used so that squad changes depend on the achieved battle rating.
    /// </summary>
    public List<BattleRatingConditions> ratingConditions =
        new List<BattleRatingConditions>(); //for bounty hunter: Determine battle rating according to rating conditions to enable squad changes if rating conditions meet
}
