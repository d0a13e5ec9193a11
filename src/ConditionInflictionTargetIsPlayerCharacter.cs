/*
 * True only when the sequence is an infliction whose target is a PlayerCharacter; every other
 * sequence yields false.
 */
using TimeLoop;
using UnityEngine;

public class ConditionInflictionTargetIsPlayerCharacter : Condition
{ public override bool Met(BasicSequence sequence, Basic target = null)
   {
      InflictionSequence inflictionSequence = sequence as InflictionSequence;

      if (inflictionSequence != null)
      {
         return inflictionSequence.Target() is PlayerCharacter;
      }
      return false;
   }
}
