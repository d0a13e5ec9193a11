/*
 * True only during a battle sequence whose time is not ticking backwards.
 */
using UnityEngine;

public class ConditionTimeTickingForwards : Condition
{
    public override bool Met(BasicSequence sequence, Basic injectedObject = null) => (bool)(Object)BasicManager<BattleManager>.instance.CurrentBattleSequence && !BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards();
}
