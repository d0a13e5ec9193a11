/// <summary>
/// Creates an enemy from the configuration named by the queued element's fileName and sets its HP
/// to the configured starting maximum. It records the enemy as lastCreatedEnemy and can add it to
/// the acting combatant's squad. It then schedules the enemy's first turn and saves the turn order
/// before the delay and subsequences.
/// </summary>
public class ActionElementSequenceEnemyCreationFromString:ActionElementSequence
{
	[UnityEngine.SerializeField] private EnemyConfiguration _lastInstantiatedEnemyConfiguration;
	public ActionElementEnemyCreationFromString ActionElementEnemyCreation()
	{
		return ActionElement as ActionElementEnemyCreationFromString;
	}
	public override void Start()
	{
		base.Start();
		
		name = "Enemy Creation Sequence ";
	}
	protected override System.Collections.IEnumerator Content()
	{
		_lastInstantiatedEnemyConfiguration = BasicManager<EnemyFactory>.instance.GetEnemyConfiguration(
			ActionElementEnemyCreation().fileName);
		// An unknown file name ends the sequence before anything is created.
		if (_lastInstantiatedEnemyConfiguration == null) 
		{
			UnityEngine.Debug.LogError($"[ActionElementSequenceEnemyCreationFromString] Enemy File '{ActionElementEnemyCreation().fileName}' not found", this);
			yield break;
		}
		
		Enemy createdEnemy = BasicManager<EnemyFactory>.instance.InstantiateEnemy(_lastInstantiatedEnemyConfiguration);
		// maxHP is set before SetCurrentHPToMaxHP so that current HP starts at the configured
		// value.
		createdEnemy.HPConfig.maxHP = _lastInstantiatedEnemyConfiguration.StartingMaxHP;
		createdEnemy.HPConfig.SetCurrentHPToMaxHP();
		ActionElementEnemyCreation().lastCreatedEnemy = createdEnemy;

		if (ActionElementEnemyCreation().setToOwnSquad)
		{
			(ActionElementEnemyCreation().Action.Combatant as IHasSquad).Squad.AddCharacter(createdEnemy);
		}
		
		// Example: with no initialTurnDelay and the timeline at time 10, the first turn is created
		// at 11. Otherwise the delay is thrown once, and that result is used.
		int turnDelay = 1;
		if (ActionElementEnemyCreation().initialTurnDelay != null)
		{
			turnDelay = ActionElementEnemyCreation().initialTurnDelay.Throw(this);
		}
		
		BattleTurn battleTurn = createdEnemy.TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence,BasicManager<BattleManager>.instance.timeline.CurrentTime + turnDelay);
		createdEnemy.TurnSystem.UpcomingTurn = battleTurn;

		BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.turnOrderConfig.SaveTurnOrderBefore();
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
