/*
 * Runs a whole battle as a sequence. Resolve registers it as the current battle, switches screens
 * and run phase, fires the beginning hook and flushes subsequences. The base Resolve then runs
 * Content, which advances the timeline one step at a time and resolves each step's sequence until
 * the battle is over. Afterwards all turns are shut down, end and after hooks fire with
 * subsequence flushes between them, the current battle is cleared, and the outcome leads to game
 * over or the win flow.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BattleSequence : LevelSequence, ISerializable
{
	[SerializeField] [FormerlySerializedAs("battle")] private LevelContentBattle _battle;

	public LevelContentBattle Battle
	{
		get { return _battle; }
		set { _battle = value; }
	}

	private BattlePhase _battlePhase;

	public BattlePhase BattlePhase
	{
		get { return _battlePhase; }
		set
		{
			_battlePhase = value;
			// Every phase change fires BattleChanged so listeners can refresh.
			BasicManager<BattleManager>.instance.BattleChanged.Invoke();
		}
	}

	public BattleTimeStepSequence CurrentTimeStepSequence;
	[SerializeField] private int _timeTickingBackwardsForHowManyTurns;

	public int TimeTickingBackwardsForHowManyTurns
	{
		get { return _timeTickingBackwardsForHowManyTurns; }
		set
		{
			_timeTickingBackwardsForHowManyTurns = value;
			BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.Invoke();
		}
	}

	public bool IsTimeTickingBackwards()
	{
		// Any positive count makes the next AdvanceTime step backwards; a value of 2 gives two
		// backward steps, then time runs forward again.
		return TimeTickingBackwardsForHowManyTurns > 0;
	}

	public override void Start()
	{
		base.Start();
		name = "BattleSequence " + Level;
	}

	public override IEnumerator Resolve()
	{
		BasicManager<BattleManager>.instance.CurrentBattle = Battle;
		BasicManager<BattleManager>.instance.CurrentBattleSequence = this;

		// render battle
		LayoutRebuilder.ForceRebuildLayoutImmediate(BasicManager<ScreenManager>.instance.battleScreen.screenHalfCanvas.GetComponent<RectTransform>());
		BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.battle);

		BasicManager<RunManager>.instance.currentRun.RunPhase = RunPhase.battle;
		BattlePhase = BattlePhase.duringBattle;

		this.Level.Completion = LevelCompletionStatus.active;

		// play battle begin sound
		BasicManager<BattleManager>.instance.SoundConfig?.Play("beginBattle");

		BasicManager<HookManager>.instance.onBeginningOfBattle.Invoke(this);

		// Any subsequences already attached are resolved before the base Resolve starts the
		// timeline.
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}

		// The base Resolve checks conditions, plays payload animations and runs Content, so this
		// returns only after Content's loop has seen the battle end.
		yield return StartCoroutine(base.Resolve());

		BattlePhase = BattlePhase.afterBattle;

		LogLine("Break battle sequence because of win, lose or abort");

		// Turns are aborted and destroyed before the end hook, so no pending turn resolves during
		// the teardown subsequences.
		Battle.TurnSystem.AbortAllTurns();
		Battle.TurnSystem.DestroyAllTurns();

		BasicManager<HookManager>.instance.onEndOfBattle.Invoke(this);

		// wait for end of battle relevant subsequences. e.g., lute teching back to before, after battle can slow down time.
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}

		BasicManager<ScreenManager>.instance.battleScreen.screenHalfCanvas.messageBar.Clear();
		Battle.rating.enabled = false;

		BasicManager<BattleManager>.instance.CurrentBattle = null;
		BasicManager<BattleManager>.instance.CurrentBattleSequence = null;
		BasicManager<HookManager>.instance.afterBattle.Invoke(this);

		// wait for end of battle relevant subsequences. e.g., lute teching back to before
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}

		// The outcome is checked before IsAborted, so an aborted battle that already has a win or
		// loss follows that branch instead.
		if (Battle.BattleOutcome == BattleOutcome.lost)
		{
			LogLine("Game Over");
			AnalyticsManager.instance.SendAnalyticsEvent("gameOver", new Dictionary<string, object>
			{
				{ "chapterID", Chapter.ID },
				{ "chapterCode", Chapter.Code },
				{ "enemySquadDataCode", Battle.EnemySquadData.code },
				{ "enemyPattern", Battle.EnemySquadData.patternCode },
				{ "timeStep", BasicManager<BattleManager>.instance.timeline.CurrentTime }
			});
			
			BasicManager<StatsManager>.instance.BattlesLost.Increment(1);
			BasicManager<RunManager>.instance.StartGameOver(this);
		}
		else if (Battle.BattleOutcome == BattleOutcome.won)
		{
			LogLine("Battle won");
			yield return StartCoroutine(BattleWon());
		}
		else if (IsAborted)
		{
			LogLine("Battle aborted");
			BasicManager<RunManager>.instance.StartGameOver(this);
		}
		else
		{
			Debug.LogError("[BattleSequence] BattleSequence ended with neither win nor lose", this);
		}

		// Deactivating the object also ends any coroutines still running on this sequence.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits briefly, creates the sequence for time step 0 without resolving it here, then loops
	/// AdvanceTime until Battle.IsOver.
	/// </summary>
	protected override IEnumerator Content()
	{
		// wait till bar is no longer animated
		yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.3f);

		// manually create initial sequences
		BasicManager<BattleManager>.instance.timeline.CreateSequenceForTimeStep(0);

		// start battle
		while (!Battle.IsOver())
		{
			// IsOver is only checked between steps, so a battle decided mid-step still finishes
			// that step.
			yield return StartCoroutine(AdvanceTime());
		}
	}

	protected IEnumerator AdvanceTime()
	{
		if (BasicManager<BattleManager>.instance.CurrentBattle && TimelineUI.Instance.IsVisible())
		{
			BasicManager<BattleManager>.instance.timeline.PlayTickSound();
		}

		// Combatants whose turn is not affected by ticking get their upcoming turn's creation time
		// moved with the clock, keeping the gap: at clock 10 a creation time of 7 becomes 6 when
		// the clock goes to 9.
		if (IsTimeTickingBackwards())
		{
			foreach (ICombatant combatant in Battle.Combatants(true))
			{
				if (combatant.TurnSystem.UpcomingTurn && combatant.TurnSystem.IsNotAffectedByTimeTicking)
				{
					combatant.TurnSystem.UpcomingTurn.TimeData.CreationTime--;
				}
			}
			BasicManager<BattleManager>.instance.timeline.CurrentTime--;
			TimeTickingBackwardsForHowManyTurns--;
			// The setter already fired TimeDirectionChanged; reaching zero fires it again to mark
			// the switch back to forward.
			if (TimeTickingBackwardsForHowManyTurns == 0)
			{
				BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.Invoke();
			}
		}
		else
		{
			foreach (ICombatant combatant in Battle.Combatants(true).Where(x => x.TurnSystem.UpcomingTurn && x.TurnSystem.IsNotAffectedByTimeTicking))
			{
				combatant.TurnSystem.UpcomingTurn.TimeData.CreationTime++;
			}
			BasicManager<BattleManager>.instance.timeline.CurrentTime++;
		}

		// The step sequence is created after the clock moves, so it belongs to the new current
		// time.
		BattleTimeStepSequence currentTimeStepSequence = BasicManager<BattleManager>.instance.timeline.CreateSequenceForTimeStep(BasicManager<BattleManager>.instance.timeline.CurrentTime);

		yield return StartCoroutine(currentTimeStepSequence.Resolve());
	}

	protected IEnumerator BattleWon()
	{
		// The win's timeStep counts from the first player turn, whereas game over sends the raw
		// clock value.
		Dictionary<string, object> battleWonData = new Dictionary<string, object>
		{
			{ "chapterID", Chapter.ID },
			{ "chapterCode", Chapter.Code },
			{ "enemySquadDataCode", Battle.EnemySquadData.code },
			{ "enemyPattern", Battle.EnemySquadData.patternCode },
			{ "timeStep", BasicManager<BattleManager>.instance.timeline.CurrentTime - Battle.timeOfFirstPlayerTurn },
			{ "EnemiesKilled", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).EnemiesKilled },
			{ "DamageDealtToEnemies", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).DamageDealtToEnemies },
			{ "DamageReceived", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).DamageReceived },
			{ "PlasmaCollected", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).PlasmaCollected },
			{ "ModulesConstructed", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).ModulesConstructed },
			{ "EnergyGenerated", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).EnergyGenerated },
			{ "ModulesDestroyed", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).ModulesDestroyed },
			{ "PointsHealed", BasicManager<StatsManager>.instance.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Battle).PointsHealed }
		};
		// HP fields are added only for characters that exist, so a one-character squad sends only
		// HPChar1.
		if (Battle.PlayerSquad.PlayerCharacters().Count > 0)
		{
			battleWonData.Add("HPChar1", Battle.PlayerSquad.PlayerCharacters()[0].HPConfig.CurrentHP);
		}
		if (Battle.PlayerSquad.PlayerCharacters().Count > 1)
		{
			battleWonData.Add("HPChar2", Battle.PlayerSquad.PlayerCharacters()[1].HPConfig.CurrentHP);
		}
		AnalyticsManager.instance.SendAnalyticsEvent("battleWon", battleWonData);
		BasicManager<StatsManager>.instance.BattlesWon.Increment(1);
		BasicManager<StatsManager>.instance.LevelsCompleted.Increment(1);
		// The run handicap follows the rating grade only when no tutorial manager is active.
		if (!BasicManager<TutorialManager>.IsInstanceValid)
		{
			BasicManager<RunManager>.instance.currentRun.RunHandicap.AdjustHandicap(Battle.rating.currentGrade);
		}

		yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.8f);

		// set loot
		if (Battle.lootConfig != null)
		{
			yield return Battle.lootConfig.GenerateInstantiateAndSequenceLootSelection(Battle.rating.currentGrade);
		}

		// return to levelSelection
		// set background
		BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.story, ScreenModeRight.levelSelection);

		BasicManager<RunManager>.instance.currentRun.RunPhase = RunPhase.levelSelection;
		// Saving stays blocked from the switch to level selection until the level is completed.
		BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = true;

		yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Level.timingLevel.beforeCompletion));

		// add points for win
		if (Battle.isBossBattle)
		{
			BasicManager<RunManager>.instance.currentRun.ScoreData.ScorePointsFromBosses += 5;
		}

		if (Level)
		{
			Level.Complete();
		}
		BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = false;
	}

	public IEnumerator KillAllEnemies()
	{
		// ToList copies the enemies first, each queues its death action under the current turn,
		// then the current sequence is aborted.
		foreach (Character enemy in Battle.EnemySquad.Characters().ToList())
		{
			enemy.HPConfig.deathAction.QueueSubSequence(Battle.TurnSystem.CurrentTurn);
		}
		BasicManager<SequenceQueue>.instance.CurrentSequence.Abort();
		yield return null;
	}

	public override void Abort()
	{
		// Besides the base abort, every turn in the battle's turn system is aborted as well.
		base.Abort();
		Battle.TurnSystem.AbortAllTurns();
	}

	public override void EstablishFromDataObject(DataObject dataObject)
	{
		DataObjectBattleSequence dataObjectBattleSequence = dataObject as DataObjectBattleSequence;
		Battle.TurnSystem.EstablishFromDataObject(dataObjectBattleSequence.TurnSystem);
	}

	/// <summary>
	/// Unlike the base, only the turn system is written, not the sequence log.
	/// </summary>
	public override DataObject ToDataObject(DataObject dataObject)
	{
		(dataObject as DataObjectBattleSequence).TurnSystem = Battle.TurnSystem.ToDataObject(new DataObjectBattleTurnSystem()) as DataObjectBattleTurnSystem;

		return dataObject as DataObjectBattleSequence;
	}
}
