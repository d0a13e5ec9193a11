/*
 * Reports whether a power config is at maximum power. An injected IHasPowerConfig takes priority;
 * otherwise the source is resolved through one IObjectReference hop and accepted if it is a
 * PowerConfig or a power config holder.
 */
using TimeLoop;
using UnityEngine;

public class ConditionPowerIsMax : Condition
{
   public Basic iHasPowerConfigSource;

   /// <summary>
   /// Requires iHasPowerConfigSource to be an IObjectReference. The result is that object's
   /// reference for this sequence, with no further hops.
   /// </summary>
   public Basic GetReference(BasicSequence sequence)
   {
      IObjectReference objectReference = iHasPowerConfigSource as IObjectReference;
      return objectReference.GetReference(sequence);
   }
   
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      
      PowerConfig powerConfig = null;

      if (injectedObject && injectedObject is IHasPowerConfig hasPowerConfig)
      {
         powerConfig = hasPowerConfig.PowerConfig;
      }

      else
      {
         PowerConfig referencedPowerConfig = GetReference(sequence) as PowerConfig;
         
         if (referencedPowerConfig != null)
         {
            powerConfig = referencedPowerConfig;
         }
         else
         {
            IHasPowerConfig referencedHolder = GetReference(sequence) as IHasPowerConfig;
            if (referencedHolder != null)
            {
               powerConfig = referencedHolder.PowerConfig;
            }
            else
            {
               Debug.LogError("[ConditionPowerIsMax] " + iHasPowerConfigSource + " is of illegal type", this);
               return false;
            }
         }
      }

      return powerConfig.IsAtMaxPower;
   }
}
