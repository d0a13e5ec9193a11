/*
 * Shows the end-of-run score screen after a successful run. Enter collects the ScoreResultStat
 * children, blocks saving, ends the run successfully, shows the portraits of the first two player
 * characters and starts ShowScoresRoutine. That routine first counts up the unlock points from
 * levels and then from bosses one point at a time, with a punch tween and a blip on each step. It
 * then shows each collected stat from the run-phase stats, one after another. Exit starts the
 * unlock screen with the run's ScoreData.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HappeningSpecificityEndOfRun : HappeningSpecificity, IHasFMODSound
{
    [SerializeField] private FMODSoundConfig _soundConfig;
    /// <summary>
    /// Punch offset for each count-up step, with 0.25 on x and 1 on y.
    /// </summary>
    [SerializeField] private Vector3 _incrementPunchScale = new(0.25f, 1, 0);
    /// <summary>
    /// Used both as the punch duration and as the delay between increments; for example, 10 level
    /// points at 0.02 s take about 0.2 s to count up.
    /// </summary>
    [SerializeField] private float _interval = 0.02f;
    [SerializeField] private float _waitBeforeFirstUnlockScore = 0.5f;
    [SerializeField] private float _waitBeforeSecondUnlockScore = 0.5f;
    [Header("Header")]
    [SerializeField] private Image _imageChar1;
    [SerializeField] private Image _imageChar2;
    [Header("UnlockScore")]
    [SerializeField] private TextMeshProUGUI _scoreResultLevelsCompleted;
    [SerializeField] private TextMeshProUGUI _scoreResultBossesDefeated;
    [SerializeField] private TextMeshProUGUI _scoreResultUnlockTotal;
    [Header("Other Scores")]
    [SerializeField] private Transform _scoreResultsRoot;
    [SerializeField] private float _waitBeforeFirstOtherScore = 0.5f;
    [SerializeField] private float _waitBetweenOtherScore = 0.33f;
    
    /// <summary>
    /// Filled from the children of _scoreResultsRoot in Enter; their hierarchy order sets the order
    /// in which the stats are revealed.
    /// </summary>
    private readonly List<ScoreResultStat> _scoreResults = new();

    public FMODSoundConfig SoundConfig => this._soundConfig;
    
    public override void Enter()
    {
        base.Enter();
        this._scoreResults.AddRange(_scoreResultsRoot.GetComponentsInChildren<ScoreResultStat>());
        // Saving stays marked illegal while the run is being closed and the scores are shown.
        BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = true;
        BasicManager<RunManager>.instance.EndRunSuccessfully();
        this.SetToDisplays();
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
        this.StartCoroutine(this.ShowScoresRoutine());
    }
    
    private void SetToDisplays()
    {
        // Indexes 0 and 1 require the squad to hold at least two player characters.
        _imageChar1.sprite = BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters()[0].PlayerCharacterConfiguration.SpritePortrait;
        _imageChar2.sprite = BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters()[1].PlayerCharacterConfiguration.SpritePortrait;
    }

    public override void Exit()
    {
        base.Exit();
        // The unlock coroutine runs on ScreenManager, so it does not depend on this component
        // staying active after Exit.
        BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.unlockScreen.BeginUnlock(BasicManager<RunManager>.instance.currentRun.ScoreData));
    }
    
    private IEnumerator ShowScoresRoutine()
    {
        yield return new WaitForSeconds(this._waitBeforeFirstUnlockScore);
        // Unlock points finish counting before any of the other stats appear.
        yield return ShowScoreRoutineUnlockPoints();
        
        yield return new WaitForSeconds(this._waitBeforeFirstOtherScore);
        var runStats = BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Run);
        foreach (var scoreResultStat in this._scoreResults)
        {
            // GetStatValue maps the StatId to a field of the run stats; an unmapped id logs an
            // error and shows 0.
            var statValue = GetStatValue(runStats, scoreResultStat.StatId);
            yield return scoreResultStat.ShowScoreRoutine(statValue);
            yield return new WaitForSeconds(this._waitBetweenOtherScore);
        }
    }
    
    private IEnumerator ShowScoreRoutineUnlockPoints()
    {
        var scorePointsLevels = 0;
        var scorePointsBosses = 0;
        // The total is shared by both loops, so with 3 level points and 2 boss points it ends at 5
        // while the two separate counters end at 3 and 2.
        var scorePointsTotal = 0;
        for (var i = 0; i < BasicManager<RunManager>.instance.currentRun.ScoreData.ScorePointsFromLevels; i++)
        {
            scorePointsLevels++;
            scorePointsTotal++;
            // A vibrato of 10 within one interval produces a short shake each time a point is
            // added.
            this._scoreResultLevelsCompleted.transform.DOPunchScale(this._incrementPunchScale, this._interval, 10);
            this._scoreResultUnlockTotal.transform.DOPunchScale(this._incrementPunchScale, this._interval, 10);
            this._scoreResultLevelsCompleted.text = scorePointsLevels.ToString();
            this._scoreResultUnlockTotal.text = scorePointsTotal.ToString();
            this.SoundConfig.Play("blip");
            yield return new WaitForSeconds(this._interval);
        }

        yield return new WaitForSeconds(this._waitBeforeSecondUnlockScore);

        // A count of zero skips the loop, which leaves the boss field untouched.
        for (var i = 0; i < BasicManager<RunManager>.instance.currentRun.ScoreData.ScorePointsFromBosses; i++)
        {
            scorePointsBosses++;
            scorePointsTotal++;
            this._scoreResultBossesDefeated.transform.DOPunchScale(this._incrementPunchScale, this._interval, 10);
            this._scoreResultUnlockTotal.transform.DOPunchScale(this._incrementPunchScale, this._interval, 10);
            this._scoreResultBossesDefeated.text = scorePointsBosses.ToString();
            this._scoreResultUnlockTotal.text = scorePointsTotal.ToString();
            this.SoundConfig.Play("blip");
            yield return new WaitForSeconds(this._interval);
        }
    }
    
    /// <summary>
    /// Maps each known StatId to the matching field of the stats object.
    /// </summary>
    private static int GetStatValue(DataObjectStats dataObjectStats, StatsManager.StatId statId) => statId switch
    {
        StatsManager.StatId.BattlesWon => dataObjectStats.BattlesWon,
        StatsManager.StatId.BattlesLost => dataObjectStats.BattlesLost,
        StatsManager.StatId.RunsWon => dataObjectStats.RunsWon,
        StatsManager.StatId.RunsLost => dataObjectStats.RunsLost,
        StatsManager.StatId.EnemiesKilled => dataObjectStats.EnemiesKilled,
        StatsManager.StatId.DamageDealtToEnemies => dataObjectStats.DamageDealtToEnemies,
        StatsManager.StatId.DamageReceived => dataObjectStats.DamageReceived,
        StatsManager.StatId.PlasmaCollected => dataObjectStats.PlasmaCollected,
        StatsManager.StatId.ModulesConstructed => dataObjectStats.ModulesConstructed,
        StatsManager.StatId.EnergyGenerated => dataObjectStats.EnergyGenerated,
        StatsManager.StatId.ModulesDestroyed => dataObjectStats.ModulesDestroyed,
        StatsManager.StatId.PointsHealed => dataObjectStats.PointsHealed,
        StatsManager.StatId.StoryProgression => dataObjectStats.StoryProgression,
        StatsManager.StatId.LevelsCompleted => dataObjectStats.LevelsCompleted,
        _ => LogAndReturnZero(statId)
    };

    /// <summary>
    /// Returning 0 lets the score routine carry on past an unknown id while still logging it.
    /// </summary>
    private static int LogAndReturnZero(StatsManager.StatId statId)
    {
        Debug.LogError($"Failed to get stat value for: {statId}");
        return 0;
    }
}
