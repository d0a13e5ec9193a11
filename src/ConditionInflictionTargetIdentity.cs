/*
 * Compares an infliction's target with whatever targetReference resolves to for this sequence. A
 * targetReference that is not an IObjectReference, or a sequence that is not an infliction, yields
 * false.
 */
using TimeLoop;
using UnityEngine;

public class ConditionInflictionTargetIdentity : Condition
{
   public Basic targetReference;
   public override bool Met(BasicSequence sequence, Basic target = null)
   {
      InflictionSequence inflictionSequence = sequence as InflictionSequence;
      
      if (inflictionSequence != null)
      {
         IObjectReference objectReference = targetReference as IObjectReference;
         if (objectReference != null)
         {
            return inflictionSequence.Target() as Basic == objectReference.GetReference(sequence);
         }
      }
      return false;
   }
}
