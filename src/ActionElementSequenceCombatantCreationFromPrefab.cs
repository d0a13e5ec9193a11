/// <summary>
/// Provides a combatant for the queued ActionElementCombatantCreationFromPrefab. With findOrCreate
/// set, it reuses a battle combatant whose configured name matches the prefab's Basic code. When
/// findOrCreate is off or nothing matches, it instantiates the prefab and stores its
/// NaturalDisaster component as lastCreatedCombatant. It then saves the current turn order before
/// waiting the delay and resolving subsequences.
/// </summary>
public class ActionElementSequenceCombatantCreationFromPrefab : ActionElementSequence
{
	public int timeStepDistance;
	public ActionElementCombatantCreationFromPrefab ActionElementCombatantCreation()
	{
		return ActionElement as ActionElementCombatantCreationFromPrefab;
	}
	
	public override void Start()
	{
		base.Start();
		
		name = "Natural Disaster Creation Sequence ";
	}
	
	protected override System.Collections.IEnumerator Content()
	{
		// A missing prefab is only logged; the sequence does not stop here.
		if (!ActionElementCombatantCreation().combatantPrefab)
		{
			UnityEngine.Debug.LogError(
				$"[ActionElementSequenceNaturalDisasterCreationFromPrefab] Disaster Creation has no Prefab", this);
		}
		
		if (ActionElementCombatantCreation().findOrCreate)
		{
			ActionElementCombatantCreation().lastCreatedCombatant = BasicManager<BattleManager>.instance.CurrentBattle.Combatants(true).Find(x=>
				x.CombatantConfiguration.Name == ActionElementCombatantCreation().combatantPrefab.GetComponent<Basic>().Code) as Basic;
			if (ActionElementCombatantCreation().lastCreatedCombatant != null)
			{
				UnityEngine.Debug.Log($"[ActionElementSequenceNaturalDisasterCreationFromPrefab] Found {ActionElementCombatantCreation().lastCreatedCombatant.Code}", this);
			}
		}
		else
		{
			ActionElementCombatantCreation().lastCreatedCombatant = null;
		}
		// Only a combatant found in this run counts as found, so the prefab is not instantiated
		// again.
		if (ActionElementCombatantCreation().lastCreatedCombatant == null)
		{
			// The new instance is read through GetComponent<NaturalDisaster>, so a prefab without
			// that component stores null.
			ActionElementCombatantCreation().lastCreatedCombatant = UnityEngine.Object.Instantiate(ActionElementCombatantCreation().combatantPrefab).GetComponent<NaturalDisaster>();
		}
		
		BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.turnOrderConfig.SaveTurnOrderBefore();
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
