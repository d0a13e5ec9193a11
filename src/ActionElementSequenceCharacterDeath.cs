/// <summary>
/// Resolves the death of the HP owner named by the queued ActionElementCharacterDeath. It clears
/// that owner's temporary status effects and charge, marks it dead, counts enemy kills outside
/// tutorials and fires the death hook. After the delay and a first pass over subsequences, it
/// removes the combatant's turns and aborts its upcoming turn only if HP is still at or below zero.
/// Unless configured otherwise, it then destroys enemy objects.
/// </summary>
public class ActionElementSequenceCharacterDeath:ActionElementSequence
{
	public HPConfig HPConfig => (ActionElement as ActionElementCharacterDeath).hPConfig;
	public IHasHPConfig IHasHPConfig => HPConfig.IHasHPConfig;
	public override void Start()
	{
		base.Start();
		
		name = "Death " + IHasHPConfig.Code;
	}
	protected override System.Collections.IEnumerator Content()
	{
		if (IHasHPConfig is IHasStatusEffects statusEffectOwner)
		{
			statusEffectOwner.StatusEffectBucket.RemoveTemporaryStatusEffects();
		}
		if (HPConfig != null) HPConfig.IsDead = true;
		
		if (IHasHPConfig is IHasChargeConfig chargeOwner)
		{
			chargeOwner.ChargeConfig.RemoveCharge();
		}
		if (IHasHPConfig is Enemy && BasicManager<StatsManager>.IsInstanceValid 
		    && !BasicManager<TutorialManager>.IsInstanceValid) 
			BasicManager<StatsManager>.instance.EnemiesKilled.Increment(1);
		
		BasicManager<HookManager>.instance.afterCombatantDeath.Invoke(this);
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
		
		// Because this check runs after the delay and subsequences, HP raised during them keeps
		// the combatant in the turn order.
		if (IHasHPConfig is ICombatant combatant && HPConfig.CurrentHP <= 0)
		{
			BasicManager<BattleManager>.instance.CurrentTurn().turnOrderConfig.RemoveTurnsOfCombatant(combatant);
			if (combatant.TurnSystem.UpcomingTurn)
			{
				combatant.TurnSystem.UpcomingTurn.Abort();
			}
		} 
		
		if (IHasHPConfig is Enemy enemy && enemy.EnemyConfiguration && !enemy.EnemyConfiguration.DontDestroyGameObjectAfterDeath)
		{
			enemy.RepresentationConfig.DestroyRepresentations();
			UnityEngine.Object.Destroy(enemy.gameObject);
		}
		
		// Subsequences resolve a second time here, after the turn removal and the object
		// destruction.
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
