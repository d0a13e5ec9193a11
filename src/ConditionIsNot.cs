/*
 * Inverts another condition, passing the same sequence and injected object through. With no inner
 * condition set, it logs and returns false rather than true.
 */
using TimeLoop;
using UnityEngine;

public class ConditionIsNot : Condition
{
   public Condition condition;
   public override void Start()
   {
      base.Start();
      if (condition == this)
      {
         Debug.LogError("[ConditionIsNot] Condition is self", this);
      }
   }

   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      if (condition)
      {
         return !condition.Met(sequence, injectedObject);
      }
      
      Debug.LogError("[ConditionIsNot] No condition set", this);
      return false;
   }
}
