/*
 * True only when the sequence is an InflictionSequenceCharge whose charge type equals the
 * serialized type; any other kind of sequence yields false.
 */
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionInflictionChargeType : Condition
{
   [SerializeField] [FormerlySerializedAs("conditionInflictionType")] private InflictionChargeType _inflictionTypeToLookFor;

   public override bool Met(BasicSequence sequence, Basic target = null)
   {
      InflictionSequenceCharge sequenceCharge = sequence as InflictionSequenceCharge;
      return sequenceCharge != null && sequenceCharge.InflictionCharge().Type == _inflictionTypeToLookFor;
   }
}
