/*
 * Holds one battle level: its enemy squad data, turn system, rating, loot and outcome, with the
 * player squad taken from the current run. Realize turns the saved enemy squad data into live
 * enemies, builds turns and rating limits, sets the storm start and starts the BattleSequence
 * coroutine. The result methods read combatant HP to decide won, lost or over. The BattleOutcome
 * and DontShowRating setters notify BattleManager listeners. EstablishFromDataObject and
 * ToDataObject copy the settings to and from a DataObjectLevelContentBattle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

public class LevelContentBattle : LevelContent, ISerializable
{
    #region Getters Setters

    #region EnemySquad
    [SerializeField]
    public BattleGenerationOperation battleGenerationOperation;

    [SerializeField, FormerlySerializedAs("enemySquad")]
    protected EnemySquad _enemySquad;

    public DataObjectEnemySquad EnemySquadData;

    public EnemySquad EnemySquad
    {
        get { return _enemySquad; }
    }
    #endregion EnemySquad

    #region PlayerSquad
    public PlayerSquad PlayerSquad
    {
        get {
            // Returns null when no run is active, which the squad and result methods check for.
            if (BasicManager<RunManager>.instance.currentRun)
            {
                return BasicManager<RunManager>.instance.currentRun.playerSquad;
            }
            else
            {
                return null;
            }
        }
    }
    #endregion PlayerSquad

    #region Squads
    public Squad RivalSquad(Squad squad)
    {
        // Any squad that is not the player squad gets the player squad as its rival.
        if (squad == PlayerSquad)
        {
            return EnemySquad;
        }
        else
        {
            return PlayerSquad;
        }
    }

    /// <summary>
    /// Returns a List of all combatants, which are in either squad
    /// </summary>
    public List<ICombatant> Combatants(bool includeNaturalDisasters)
    {
        List<ICombatant> combatants = new List<ICombatant>();
        if (PlayerSquad != null)
        {
            combatants.AddRange(PlayerSquad.Combatants());
        }
        if (EnemySquad != null)
        {
            combatants.AddRange(EnemySquad.Combatants());
        }
        // Natural disasters come last, after player and enemy combatants, and only when asked for
        // and when the level has a chapter.
        if (includeNaturalDisasters && Chapter != null)
        {
            combatants.AddRange(Chapter.naturalDisasters);
        }
        return combatants;
    }

    /// <summary>
    /// Finds a combatant, which uses the given combatant configuration
    /// </summary>
    public ICombatant FindCombatant(CombatantConfiguration combatantConfiguration)
    {
        // Also searches natural disasters; returns null when no combatant uses the configuration.
        return Combatants(true).Find(x => x.CombatantConfiguration == combatantConfiguration);
    }
    #endregion Squads

    #region Rating
    public BattleTurnSystem TurnSystem;

    public BattleRating rating;

    [SerializeField]
    protected bool _dontShowRating;

    public bool DontShowRating
    {
        get { return _dontShowRating; }
        set
        {
            _dontShowRating = value;
            // Fires on every assignment, including during EstablishFromDataObject.
            BasicManager<BattleManager>.instance.RatingChanged.Invoke();
        }
    }
    #endregion Rating

    #region Loot
    public BattleLootConfig lootConfig;
    #endregion Loot


    public BattleSequence battleSequence;

    public bool isBossBattle;
    public bool DontShowTimeline;

    public int timeOfFirstPlayerTurn;

    [SerializeField]
    protected BattleOutcome _battleOutcome;

    public BattleOutcome BattleOutcome
    {
        get { return _battleOutcome; }
        set
        {
            _battleOutcome = value;
            // Every assignment notifies BattleChanged listeners, also when Realize resets the
            // outcome to ongoing.
            BasicManager<BattleManager>.instance.BattleChanged.Invoke();
        }
    }
    #endregion Getters Setters

    #region Results
    public bool IsBattleWon()
    {
        // Combatants without HP are ignored, and an enemy counts as beaten when dead or at 0 HP.
        // With no HP-bearing enemies, All returns true and the battle counts as won.
        return this.EnemySquad.Combatants().Where(x => x is IHasHPConfig).Cast<IHasHPConfig>().All(x => x.HPConfig.IsDead == true || x.HPConfig.CurrentHP == 0);
    }

    public bool IsBattleLost()
    {
        // Without an active run the battle is never lost.
        if (PlayerSquad == null)
        {
            return false;
        }
        return this.PlayerSquad.Combatants().Where(x => x is IHasHPConfig).Cast<IHasHPConfig>().All(x => x.HPConfig.CurrentHP == 0 || x.HPConfig.IsDead == true);
    }

    public void CheckForBattleOutcome()
    {
        // Won is checked first, so if both sides are down at once the outcome is won; if neither
        // side is down, the outcome is left unchanged.
        if (IsBattleWon())
        {
            BattleOutcome = BattleOutcome.won;
        }
        else if (IsBattleLost())
        {
            BattleOutcome = BattleOutcome.lost;
        }
    }

    public bool IsOver()
    {
        // An aborted sequence also ends the battle, regardless of HP.
        return IsBattleWon() || IsBattleLost() || this.battleSequence.IsAborted;
    }
    #endregion Results

    public override void Realize()
    {
        base.Realize();
        this.battleSequence = InstantiateBattleSequence();
        BasicManager<BattleManager>.instance.CurrentBattleSequence = battleSequence;
        BattleOutcome = BattleOutcome.ongoing;
        BasicManager<BattleManager>.instance.timeline.CurrentTime = 0;
        // The live squad is built from EnemySquadData each time the battle is realized, and its
        // enemies start at full HP.
        _enemySquad = BasicManager<EnemyFactory>.instance.InstantiateEnemySquad(EnemySquadData, this);
        foreach (Enemy enemy in EnemySquad.Enemies())
        {
            enemy.HPConfig.SetCurrentHPToMaxHP();
        }
        TurnSystem.CreateInitialTurns();
        // With no initial turns, timeOfFirstPlayerTurn keeps its previous value.
        if (TurnSystem.Turns.Count > 0)
        {
            timeOfFirstPlayerTurn = TurnSystem.NextTurn().TimeData.Time(true, true);
        }
        // Passes the time of the next turn, the special, gold and silver conditions, and three
        // handicaps: the run's, the highest among the player characters, and the enemy squad's.
        rating.SetRatingConditions(timeOfFirstPlayerTurn, EnemySquadData.ratingConditions.special, EnemySquadData.ratingConditions.gold, EnemySquadData.ratingConditions.silver, BasicManager<RunManager>.instance.currentRun.RunHandicap.BattleRatingHandicap, BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().Max(x => x.PlayerCharacterConfiguration.BattleRatingHandicap), EnemySquadData.battleRatingHandicap);
        // Must follow the turn setup, since the storm time builds on timeOfFirstPlayerTurn.
        SetBeginningOfStormTime();

        this.rating.enabled = true;
        BasicManager<BattleManager>.instance.StartCoroutine(battleSequence.Resolve());
    }

    private void SetBeginningOfStormTime()
    {
        // Example: a first turn at 10, special 5, gold 8, silver 12 and a highest player handicap
        // of 3 give a storm start of 38. Unlike the rating, the run and enemy squad handicaps are
        // not added.
        int beginningOfStorm = this.timeOfFirstPlayerTurn + EnemySquadData.ratingConditions.special + EnemySquadData.ratingConditions.gold + EnemySquadData.ratingConditions.silver + BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().Max(x => x.PlayerCharacterConfiguration.BattleRatingHandicap);
        NaturalDisaster storm = Chapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");
        // Chapters without a storm are left untouched.
        if(storm != null)
        {
            (storm.TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).BeginningOfStorm = beginningOfStorm;
        }
    }

    protected BattleSequence InstantiateBattleSequence()
    {
        GameObject sequenceGameObject = GameObject.Instantiate(BasicManager<BattleManager>.instance.battleSequencePrefab);
        // The sequence is parented under the level and linked both ways with this battle and with
        // the level.
        sequenceGameObject.transform.SetParent(this.Level.transform);
        BattleSequence battleSequence = sequenceGameObject.GetComponent<BattleSequence>();
        battleSequence.Battle = this;

        this.Level.levelSequence = battleSequence;
        battleSequence.Level = this.Level;

        return battleSequence;
    }

    #region DataTransportation
    public override void EstablishFromDataObject(DataObject dataObject)
    {
        // A direct cast, so data of another type throws an InvalidCastException.
        DataObjectLevelContentBattle levelDataBattle = (DataObjectLevelContentBattle)dataObject;

        this.EnemySquadData = levelDataBattle.enemySquad;
        this.isBossBattle = levelDataBattle.isBossBattle;
        this.DontShowRating = levelDataBattle.dontShowRating;
        this.DontShowTimeline = levelDataBattle.dontShowTimeline;
        this.TurnSystem.DontRandomizeInitialPhasing = levelDataBattle.dontRandomizeInitialPhasing;
        this.lootConfig.EstablishFromDataObject(levelDataBattle.lootConfig);
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectLevelContentBattle dataObjectLevelContentBattle = dataObject as DataObjectLevelContentBattle;
        dataObjectLevelContentBattle.dontShowRating = this.DontShowRating;
        dataObjectLevelContentBattle.enemySquad = this.EnemySquadData;
        dataObjectLevelContentBattle.isBossBattle = this.isBossBattle;
        dataObjectLevelContentBattle.dontShowRating = this.DontShowRating;
        dataObjectLevelContentBattle.dontShowTimeline = this.DontShowTimeline;
        dataObjectLevelContentBattle.dontRandomizeInitialPhasing = this.TurnSystem.DontRandomizeInitialPhasing;
        dataObjectLevelContentBattle.lootConfig = this.lootConfig.ToDataObject(new DataObjectBattleLootConfig()) as DataObjectBattleLootConfig;

        // The sequence exists only after Realize, so a battle that was never realized saves no
        // sequence.
        if(this.battleSequence != null)
        {
            dataObjectLevelContentBattle.battleSequence =  this.battleSequence.ToDataObject(new DataObjectBattleSequence()) as DataObjectBattleSequence;
        }

        return dataObjectLevelContentBattle;
    }
    #endregion DataTransportation
}
