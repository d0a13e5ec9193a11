public enum ActionFactuality
{
    /// <summary>
    /// projection is member zero, so a default value means a projection, not an execution.
    /// </summary>
    projection, execution
}

public enum AttitudeGravCharge
{
    wantsGravCharge, doesNotWantGravCharge
}

public enum InflictionChargeType
{
    /// <summary>
    /// plasma has no counterpart in InflictionTransformation, so casting its ordinal 5 to that enum
    /// yields an undefined value.
    /// </summary>
    damage, healing, gravitonInfliction, gravDissipation, power, plasma
}

public enum InflictionTransformation
{
    damage, healing, gravpos, gravneg, power
}

public enum LootGrade
{
    /// <summary>
    /// none is member zero, so a default grade reads as none. The grades follow best first:
    /// special, gold and silver match the thresholds in BattleRatingConditions; bronze has no
    /// threshold.
    /// </summary>
    none, special, gold, silver, bronze
}

public enum SequencePhase
{
    waiting, active, finished
}

public enum SkillType
{
    passive,
    attack,
    defense,
    gravmanipulation,
    support,
    buff,
    debuff,
    modular,
    onDeath,
    might,
    healing,
    factory,
    attackWithGrav,
    plasma
}

public enum SquadChoice
{
    enemySquad, alliedSquad
}

public enum SquadChoiceAbsolute
{
    playerSquad, enemySquad
}

public enum SquadType
{
    rivals, allies
}

public enum StatusAffection
{
    none, buffed, debuffed
}

public enum StatusEffectInflictionMode
{
    application, removal
}

public enum TargetingConditionHPMode
{
    isWounded, isLow, isCritical, isFull
}

public enum RoundingMode
{
    round, floor, ceil
}

public enum EarliestLatest
{
    Earliest, Latest
}

/// <summary>
/// This is declared in the global namespace, so it takes precedence over UnityEngine.LogType in
/// files that import UnityEngine.
/// </summary>
public enum LogType
{
    status, result, unclean, error
}
