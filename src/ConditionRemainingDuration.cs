/*
 * Compares a duration config's remaining duration with a configured value. Example: remaining 2
 * and value 2 gives true for isEqual and false for biggerThan. Any mode outside the four listed
 * gives false, and the sequence and target are ignored.
 */
using TimeLoop;
using UnityEngine;

public class ConditionRemainingDuration : Condition
{
   public DurationConfig durationConfig;
   public NumericCondition mode;
   public ValueObject value;

   public override bool Met(BasicSequence sequence, Basic target = null)
   {
      if (mode == NumericCondition.isEqual)
      {
         return durationConfig.RemainingDuration == value.GetValue();
      }

      if (mode == NumericCondition.isNotEqual)
      {
         return durationConfig.RemainingDuration != value.GetValue();
      }

      if (mode == NumericCondition.biggerThan)
      {
         return durationConfig.RemainingDuration > value.GetValue();
      }

      if (mode == NumericCondition.smallerThan)
      {
         return durationConfig.RemainingDuration < value.GetValue();
      }

      return false;
   }
}
