using TimeLoop;
using UnityEngine;

/// <summary>
/// True when the target's power is at its maximum.
/// </summary>
public class ConditionPowerIsMax : Condition
{
   public Basic iHasPowerConfigSource;

   /// <summary>
   /// Assumes iHasPowerConfigSource is an IObjectReference.
   /// </summary>
   public Basic GetReference(BasicSequence sequence)
   {
      IObjectReference objectReference = iHasPowerConfigSource as IObjectReference;
      return objectReference.GetReference(sequence);
   }
   
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      
      PowerConfig powerConfig = null;

      // An injected power holder takes priority; otherwise the reference is resolved, once for
      // each cast attempt.
      if (injectedObject && injectedObject is IHasPowerConfig hasPowerConfig)
      {
         powerConfig = hasPowerConfig.PowerConfig;
      }

      else
      {
         PowerConfig tmp = GetReference(sequence) as PowerConfig;
         
         if (tmp != null)
         {
            powerConfig = tmp;
         }
         else
         {
            IHasPowerConfig tmp2 = GetReference(sequence) as IHasPowerConfig;
            if (tmp2 != null)
            {
               powerConfig = tmp2.PowerConfig;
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
