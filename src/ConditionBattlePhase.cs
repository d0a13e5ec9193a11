/*
 * Passes when the current battle's sequence is in the configured phase. With no battle at all it
 * also passes.
 */
using UnityEngine;

public class ConditionBattlePhase : Condition
{
	/// <summary>
	/// Set in the inspector and compared for equality with the battle sequence's BattlePhase.
	/// </summary>
	[SerializeField]
	private BattlePhase _phaseToCheck;
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		return BasicManager<BattleManager>.instance.CurrentBattle == null ||
		       (BasicManager<BattleManager>.instance.CurrentBattle != null &&
		        BasicManager<BattleManager>.instance.CurrentBattle.battleSequence.BattlePhase == _phaseToCheck);
	}
}
