/*
 * Game-wide enums for content and game scope, difficulty, speed, game and run phases, level and
 * station status, and unlock mode and status. ContentScope is the only one marked Serializable; it
 * is also the type of the Scope XML attribute in ChapterSpawnChance.
 */
using System;

[Serializable]
public enum ContentScope
{
    Demo, Full, Beta
}

public enum DifficultySettingDescription
{
    beginner, normal, hard, impossible
}

public enum GamePhase
{
    title, prologue, characterSelection, gamePlay, afterRun
}

public enum GameScope
{
    Demo, ExtendedDemo, Playtest, FullGame, Prototype
}

public enum GameSpeed
{
    slowMotion, normal, timelapse
}

public enum HappeningStationStatus
{
    readyToUse, inUse, hasBeenUsed
}

public enum LevelCompletionStatus
{
    notStarted, loading, active, complete
}

public enum RunPhase
{
    levelSelection, battle, lootSelection, happening, camp, runEnded
}

public enum RunScope
{
    TwoChapters, ThreeChapters
}

public enum UnlockMode
{
    AllUnlocked, Unlocks
}

public enum UnlockStatus
{
    locked, unlocking, unlocked
}
