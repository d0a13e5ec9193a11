/*
 * Passes when the shared BattleManager has no current battle, or when the current battle reports
 * that it is over.
 */
using UnityEngine;

public class ConditionBattleOver : Condition
{
	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		return BasicManager<BattleManager>.instance.CurrentBattle == null ||
		       (BasicManager<BattleManager>.instance.CurrentBattle != null &&
		        BasicManager<BattleManager>.instance.CurrentBattle.IsOver());
	}
}
