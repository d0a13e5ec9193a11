/*
 * Tracks gameplay statistics for four scopes at once: the current battle turn, the current battle,
 * the current run and an all-time total. Each stat is a StatValue whose delegate adds an amount to
 * the matching field of every scope's DataObjectStats, then calls OnStatUpdated to push the run
 * and total scopes to their storages. Awake builds the stat table, while Start creates the
 * per-scope stats and storages and subscribes to battle and run events, which reset the shorter
 * scopes. Stats are written out on run phase changes and on application quit, and storages hand
 * loaded data back through OnStatsReceived.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class StatsManager : BasicManager<StatsManager>
{
    /// <summary>
    /// Each stat has its own bit so several can be combined into one mask for GetStatValues; All is
    /// ~0, which sets every bit.
    /// </summary>
    [System.Flags]
    public enum StatId
    {
        None = 0,
        BattlesWon = 1 << 0,
        BattlesLost = 1 << 1,
        RunsWon = 1 << 2,
        RunsLost = 1 << 3,
        EnemiesKilled = 1 << 4,
        DamageDealtToEnemies = 1 << 5,
        DamageReceived = 1 << 6,
        PlasmaCollected = 1 << 7,
        ModulesConstructed = 1 << 8,
        EnergyGenerated = 1 << 9,
        ModulesDestroyed = 1 << 10,
        PointsHealed = 1 << 11,
        StoryProgression = 1 << 12,
        LevelsCompleted = 1 << 13,
        All = ~0
    }
    
    public enum TrackingPhase
    {
        BattleTurn,
        Battle,
        Run,
        Total
    }
    
    private readonly Dictionary<TrackingPhase, DataObjectStats> _phaseStats = new ();
    private readonly Dictionary<TrackingPhase, IStatsStorage> _statsStorages = new ();
    private readonly Dictionary<StatId, StatValue> _statValues = new ();

    
    private IAchievementManager _achievementManager;

    public Dictionary<StatId, StatValue> StatValues => _statValues;
    private IEnumerable<DataObjectStats> PhaseStates => _phaseStats.Values;

    /// <summary>
    /// A stat is yielded when its bit is in the mask. For example, BattlesWon | RunsWon is 1 | 4 =
    /// 5, which yields those two; All (-1) yields every stat, and None yields nothing.
    /// </summary>
    public IEnumerable<StatValue> GetStatValues(StatId statIdFlags)
    {
        foreach (var kv in _statValues)
        {
            if((kv.Key & statIdFlags) > 0) yield return kv.Value;
        }
    }

    /// <summary>
    /// The dictionary is filled in Start, so calling this earlier throws KeyNotFoundException.
    /// </summary>
    public DataObjectStats GetStatsForTrackingPhase(TrackingPhase trackingPhase)
    {
        return _phaseStats[trackingPhase];
    }

    private string RunStatsFilePath => Path.Combine(ScopeManager.instance.PersistentDataPath, "stats_run.data");
    
    public StatValue BattlesWon => _statValues[StatId.BattlesWon];
    public StatValue BattlesLost => _statValues[StatId.BattlesLost];
    public StatValue RunsWon => _statValues[StatId.RunsWon];
    public StatValue RunsLost => _statValues[StatId.RunsLost];
    public StatValue EnemiesKilled => _statValues[StatId.EnemiesKilled];
    public StatValue DamageDealtToEnemies => _statValues[StatId.DamageDealtToEnemies];
    public StatValue DamageReceived => _statValues[StatId.DamageReceived];
    public StatValue PlasmaCollected => _statValues[StatId.PlasmaCollected];
    public StatValue ModulesConstructed => _statValues[StatId.ModulesConstructed];
    public StatValue EnergyGenerated => _statValues[StatId.EnergyGenerated];
    public StatValue ModulesDestroyed => _statValues[StatId.ModulesDestroyed];
    public StatValue PointsHealed => _statValues[StatId.PointsHealed];
    public StatValue StoryProgression => _statValues[StatId.StoryProgression];
    public StatValue LevelsCompleted => _statValues[StatId.LevelsCompleted];

    /// <summary>
    /// Every stat is registered here with a delegate that adds its amount to the same field in
    /// every scope. Until Start fills _phaseStats and _statsStorages, an increment changes nothing
    /// and pushes nothing.
    /// </summary>
    public override void Awake()
    {
        _statValues.Add(StatId.BattlesWon, new StatValue(x => PhaseStates.ForEach(stats => stats.BattlesWon += x), OnStatUpdated));
        _statValues.Add(StatId.BattlesLost, new StatValue(x => PhaseStates.ForEach(stats => stats.BattlesLost += x), OnStatUpdated));
        _statValues.Add(StatId.RunsWon, new StatValue(x => PhaseStates.ForEach(stats => stats.RunsWon += x), OnStatUpdated));
        _statValues.Add(StatId.RunsLost, new StatValue(x => PhaseStates.ForEach(stats => stats.RunsLost += x), OnStatUpdated));
        _statValues.Add(StatId.EnemiesKilled, new StatValue(x => PhaseStates.ForEach(stats => stats.EnemiesKilled += x), OnStatUpdated));
        _statValues.Add(StatId.DamageDealtToEnemies, new StatValue(x => PhaseStates.ForEach(stats => stats.DamageDealtToEnemies += x), OnStatUpdated));
        _statValues.Add(StatId.DamageReceived, new StatValue(x => PhaseStates.ForEach(stats => stats.DamageReceived += x), OnStatUpdated));
        _statValues.Add(StatId.PlasmaCollected, new StatValue(x => PhaseStates.ForEach(stats => stats.PlasmaCollected += x), OnStatUpdated));
        _statValues.Add(StatId.ModulesConstructed, new StatValue(x => PhaseStates.ForEach(stats => stats.ModulesConstructed += x), OnStatUpdated));
        _statValues.Add(StatId.EnergyGenerated, new StatValue(x => PhaseStates.ForEach(stats => stats.EnergyGenerated += x), OnStatUpdated));
        _statValues.Add(StatId.ModulesDestroyed, new StatValue(x => PhaseStates.ForEach(stats => stats.ModulesDestroyed += x), OnStatUpdated));
        _statValues.Add(StatId.PointsHealed, new StatValue(x => PhaseStates.ForEach(stats => stats.PointsHealed += x), OnStatUpdated));
        _statValues.Add(StatId.StoryProgression, new StatValue(x => PhaseStates.ForEach(stats => stats.StoryProgression += x), OnStatUpdated));
        _statValues.Add(StatId.LevelsCompleted, new StatValue(x => PhaseStates.ForEach(stats => stats.LevelsCompleted += x), OnStatUpdated));

        _achievementManager = new SteamAchievementManager(this);
        
        base.Awake();
    }

    /// <summary>
    /// Scopes are created before the storages, because OnStatUpdated and StoreStatsStorages index
    /// _phaseStats by each storage's phase.
    /// </summary>
    public override void Start()
    {
        base.Start();

        _phaseStats.Add(TrackingPhase.BattleTurn, new DataObjectStats());
        _phaseStats.Add(TrackingPhase.Battle, new DataObjectStats());
        _phaseStats.Add(TrackingPhase.Run, new DataObjectStats());
        _phaseStats.Add(TrackingPhase.Total, new DataObjectStats());

        // Only Run and Total get storages, so the turn and battle scopes live only in memory. Run
        // stats go to a file under the persistent data path; totals go through the Steam-backed
        // storage. Each storage's callback replaces that scope's stats with what it loaded.
        _statsStorages.Add(TrackingPhase.Run, new FileStatsStorage(RunStatsFilePath, x => OnStatsReceived(TrackingPhase.Run, x)));
        _statsStorages.Add(TrackingPhase.Total, new SteamStatsStorage(x => OnStatsReceived(TrackingPhase.Total, x)));

        BattleManager.instance.CurrentTurnChanged.AddListener(OnBattleTurnChanged);
        RunManager.instance.RunPhaseChanged.AddListener(OnRunPhaseChanged);
        RunManager.instance.newRunStarted += OnNewRunStarted;
    }

    /// <summary>
    /// Saves on quit so progress since the last run phase change is kept.
    /// </summary>
    private void OnApplicationQuit()
    {
        StoreStatsStorages();
    }

    /// <summary>
    /// Each unsubscribe is guarded by IsInstanceValid so teardown does not touch a manager that is
    /// no longer valid.
    /// </summary>
    public override void OnDestroy()
    {
        if (BattleManager.IsInstanceValid) BattleManager.instance.CurrentTurnChanged.RemoveListener(OnBattleTurnChanged);
        if (RunManager.IsInstanceValid)
        {
            RunManager.instance.RunPhaseChanged.RemoveListener(OnRunPhaseChanged);
            RunManager.instance.newRunStarted -= OnNewRunStarted;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Loaded stats replace the in-memory object rather than being merged, so increments made
    /// before the load arrives are discarded. Achievements are then re-evaluated against the new
    /// numbers.
    /// </summary>
    private void OnStatsReceived(TrackingPhase trackingPhase, DataObjectStats stats)
    {
        _phaseStats[trackingPhase] = stats;
        _achievementManager.ForceEvaluateAchievements();
    }

    /// <summary>
    /// This runs after every single increment and sends the current stats of each stored scope to
    /// its storage; persisting them is left to StoreStatsStorages.
    /// </summary>
    private void OnStatUpdated()
    {
        foreach (var kv in _statsStorages)
        {
            kv.Value.UpdateStats(_phaseStats[kv.Key]);
        }
    }

    /// <summary>
    /// Starts the turn scope fresh on each turn change, so it only counts what happened in the
    /// current turn.
    /// </summary>
    private void OnBattleTurnChanged()
    {
        _phaseStats[TrackingPhase.BattleTurn] = new DataObjectStats();
    }

    /// <summary>
    /// The battle scope is reset only when the new phase is battle. Storages are flushed on every
    /// phase change, whatever the phase.
    /// </summary>
    private void OnRunPhaseChanged()
    {
        if (RunManager.instance.currentRun.RunPhase == RunPhase.battle) _phaseStats[TrackingPhase.Battle] = new DataObjectStats();

        StoreStatsStorages();
    }

    /// <summary>
    /// Run stats start from zero for each new run; the total scope is left untouched.
    /// </summary>
    private void OnNewRunStarted()
    {
        _phaseStats[TrackingPhase.Run] = new DataObjectStats();
    }

    /// <summary>
    /// Writes each stored scope's current stats through its storage; the turn and battle scopes are
    /// never written.
    /// </summary>
    private void StoreStatsStorages()
    {
        foreach (var kv in _statsStorages)
        {
            kv.Value.StoreStats(_phaseStats[kv.Key]);
        }
    }
}
