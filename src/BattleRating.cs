using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This class describes the rating of battles (Gold to Bronze , Silver, Special). It does not contain the value itself, but a
/// time range. If you perform the battle under the given value, you will receive a special star rating.
/// </summary>
/// <summary>
/// Contains criteria for battle rating and methods to determine battle rating
/// </summary>
[Serializable]
public class BattleRating : MonoBehaviour
{
    public LevelContentBattle battle;                 //The battle, of which the battle rating should be described
    public BattleRatingConditions ratingConditions;

    public LootGrade currentGrade; //The battle rating, which the player holds right now

    /// <summary>
    /// Sets up the events for updating battle rating and calls Refresh
    /// </summary>
    public void OnEnable()
    {
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshGrade);
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshGrade;

        RefreshGrade();
    }

    /// <summary>
    /// Set battle rating criteria time
    /// </summary>
    public void SetRatingConditions(int firstTurnOfPlayer, int timeForSpecial, int timeForGold, int timeForSilver, int dynamicBattleRatingHandicap = 0, int characterHandicap = 0, int patternHandicap = 0)
    {
        // first player turn is variable
        ratingConditions.firstTurnOfPlayer = firstTurnOfPlayer;

        // Special is never earlier than one time unit after the first player turn, even when
        // handicaps are negative. Example: first turn 5, handicaps 0, timeForSpecial 0 gives 6.
        ratingConditions.special = Mathf.Max(firstTurnOfPlayer + 1, firstTurnOfPlayer + dynamicBattleRatingHandicap + characterHandicap + patternHandicap + timeForSpecial);

        // the other times as offset to first player turn
        ratingConditions.gold = ratingConditions.special + timeForGold;
        // Thresholds are cumulative. Example: special 10, timeForGold 4, timeForSilver 3 gives
        // gold 14 and silver 17.
        ratingConditions.silver = ratingConditions.gold + timeForSilver;

    }

    /// <summary>
    /// Returns rating of the absolute time
    /// </summary>
    public LootGrade GetGrade(int absoluteTime)
    {
        // compare with time intervals and return star rating of battle
        if (absoluteTime <= ratingConditions.special)
            return LootGrade.special;
        // Bounds are inclusive, so a time equal to a threshold still earns that grade.
        if (absoluteTime <= ratingConditions.gold)
            return LootGrade.gold;
        if (absoluteTime <= ratingConditions.silver)
            return LootGrade.silver;
        return LootGrade.bronze;
    }

    /// <summary>
    /// Use current battle time to determine battle rating
    /// </summary>
    public void RefreshGrade()
    {
        // Every rating listens to global events, so only the rating of the current battle updates
        // and raises RatingChanged.
        if(this.battle == BasicManager<BattleManager>.instance.CurrentBattle)
        {
            this.currentGrade = this.GetGrade(BasicManager<BattleManager>.instance.timeline.CurrentTime);
            BasicManager<BattleManager>.instance.RatingChanged.Invoke();
        }
    }

    /// <summary>
    /// Remove callback on disable
    /// </summary>
    public void OnDisable()
    {
        // Guarded because the manager may already be destroyed during scene teardown or quit.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshGrade);
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshGrade;
        }
    }
}
