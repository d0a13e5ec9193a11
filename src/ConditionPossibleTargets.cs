/*
 * True when the target query element finds at least one possible target for this sequence within
 * the battle manager's current battle sequence. Without a query element, it logs and returns
 * false.
 */
using UnityEngine;

public class ConditionPossibleTargets : Condition
{
   public TargetQueryElement targetSource;
   public override void Start()
   {
      base.Start();
      
      if (!targetSource)
      {
         Debug.LogError("[ConditionPossibleTargets] targetSource not set", this);
      }
   }
   
   
   public override bool Met(BasicSequence sequence, Basic target = null)
   {
      if (targetSource)
      {
         return targetSource.PossibleTargets(sequence, BasicManager<BattleManager>.instance.CurrentBattleSequence).Count > 0;
      }

      Debug.LogError("[ConditionPossibleTargets] targetSource not set", this);
      return false;
   }
}
