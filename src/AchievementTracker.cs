/*
 * Ties one achievement to a set of stats so it unlocks the first time a condition holds. On
 * construction, if the manager reports it still locked, Evaluate is subscribed to each tracked
 * stat's ValueIncremented event and the tracker registers with the manager. Each increment re-runs
 * the predicate against the stats for the tracking phase. Once unlocking succeeds, the tracker
 * unregisters and unsubscribes, so it stops evaluating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementTracker
{
    private readonly IAchievementManager _achievementManager;

    private readonly StatsManager.TrackingPhase _trackingPhase;
    private readonly StatsManager.StatId _statIdFlags;

    private readonly Func<DataObjectStats, bool> _evaluateFunction;

    private IEnumerable<StatValue> TrackedStatValues => _achievementManager.StatsManager.GetStatValues(_statIdFlags);

    public string Name { get; }

    public AchievementTracker(string name, IAchievementManager achievementManager, StatsManager.TrackingPhase trackingPhase, StatsManager.StatId statIdFlags, Func<DataObjectStats, bool> evaluateFunction)
    {
        Name = name;

        _achievementManager = achievementManager;
        _trackingPhase = trackingPhase;
        _statIdFlags = statIdFlags;

        _evaluateFunction = evaluateFunction;

        // An achievement that is already unlocked gets no subscriptions and no registration, so
        // its tracker never evaluates.
        if (_achievementManager.GetIsAchievementUnlocked(this) == false)
        {
            foreach (StatValue statValue in TrackedStatValues)
            {
                statValue.ValueIncremented += Evaluate;
            }

            _achievementManager.AddAchievementTracker(this);
        }
    }

    public void Evaluate()
    {
        DataObjectStats dataObjectStats = _achievementManager.StatsManager.GetStatsForTrackingPhase(_trackingPhase);

        if (_evaluateFunction(dataObjectStats))
        {
            // If the manager refuses the unlock, the subscriptions stay, and evaluation repeats on
            // the next increment.
            if (_achievementManager.UnlockAchievement(this))
            {
                _achievementManager.RemoveAchievementTracker(this);

                foreach (StatValue statValue in TrackedStatValues)
                {
                    statValue.ValueIncremented -= Evaluate;
                }
            }
        }
    }
}
