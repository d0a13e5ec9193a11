/// <summary>
/// Declares the achievement contracts: a manager that adds, removes, force-evaluates and unlocks
/// achievement trackers, a storage that updates and stores stats objects, and a delegate for stats
/// events.
/// </summary>
public interface IAchievementManager
{
    StatsManager StatsManager { get; }
    void AddAchievementTracker(AchievementTracker achievementTracker);
    void RemoveAchievementTracker(AchievementTracker achievementTracker);
    void ForceEvaluateAchievements();
    bool GetIsAchievementUnlocked(AchievementTracker achievementTracker);
    bool UnlockAchievement(AchievementTracker achievementTracker);
}

public interface IStatsStorage
{
    void UpdateStats(DataObjectStats stats);
    void StoreStats(DataObjectStats stats);
}

public delegate void StatsStorageEventHandler(DataObjectStats stats);
