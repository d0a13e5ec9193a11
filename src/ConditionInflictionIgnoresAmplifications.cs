/*
 * True only for an InflictionSequenceCharge whose charge has ignoreAmplificationAndResistance set;
 * other sequences yield false.
 */
using TimeLoop;
using UnityEngine;

public class ConditionInflictionIgnoresAmplifications : Condition
{
   public override bool Met(BasicSequence sequence, Basic target = null)
   {
      InflictionSequenceCharge sequenceCharge = sequence as InflictionSequenceCharge;
      return sequenceCharge != null && sequenceCharge.InflictionCharge().ignoreAmplificationAndResistance;
   }
}
