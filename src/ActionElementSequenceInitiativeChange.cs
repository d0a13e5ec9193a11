/// <summary>
/// Sets the referenced combatant's initiative to initiativeChangeTo and appends its configured name
/// to the sequence name. It then waits the delay without resolving subsequences.
/// </summary>
public class ActionElementSequenceInitiativeChange:ActionElementSequence
{
	[UnityEngine.SerializeField] public ICombatant target;
	public int initiativeChangeTo;

	public ActionElementInitiativeChange InitiativeChange()
	{
		return (ActionElement as ActionElementInitiativeChange);
	}
	protected override System.Collections.IEnumerator Content()
	{
		name = "InitiativeChange Sequence";
		
		target = (InitiativeChange().GetReference(this) as ICombatant);
		target.TurnSystem.Initiative = initiativeChangeTo;
		
		name = name + target.CombatantConfiguration.Name;

		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
	}
}
