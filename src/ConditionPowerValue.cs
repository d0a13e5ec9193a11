/*
 * Compares a current power value with a configured value using a numeric mode. Unlike
 * ConditionPowerIsMax, the serialized source wins over the injected object. A PowerConfig source
 * is used as is, and an IObjectReference source is resolved one hop to a power config holder. The
 * injected object is consulted only when no source is set, and any unusable target logs an error
 * and gives false.
 */
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionPowerValue : Condition
{
   public Basic iHasPowerConfigSource;

   public NumericCondition mode;

   public ValueObject value;

   /// <summary>
   /// Resolves a single hop; Met calls it only after confirming that the source is an
   /// IObjectReference.
   /// </summary>
   public Basic GetReference(BasicSequence sequence)
   {
      IObjectReference objectReference = iHasPowerConfigSource as IObjectReference;
      return objectReference.GetReference(sequence);
   }
   
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      PowerConfig powerConfig = null;

      if (iHasPowerConfigSource)
      {
         PowerConfig referencedPowerConfig = iHasPowerConfigSource as PowerConfig;
         if (referencedPowerConfig != null)
         {
            powerConfig = referencedPowerConfig;
         }
         else if (iHasPowerConfigSource is IObjectReference)
         {
            // The resolved object must be a holder; a bare PowerConfig reached through the
            // reference is rejected here.
            IHasPowerConfig referencedHolder =  GetReference(sequence) as IHasPowerConfig;
            if (referencedHolder != null)
            {
               powerConfig = referencedHolder.PowerConfig;
            }
            else
            {
               Debug.LogError("[ConditionPowerValue] Illegal referenced target type", this);
               return false;
            }
         }
         else
         {
            Debug.LogError("[ConditionPowerValue] Illegal referenced target type", this);
            return false;
         }
      }

      else if (injectedObject)
      {
         if (injectedObject)
         {
            IHasPowerConfig hasPowerConfig = injectedObject as IHasPowerConfig;
            if (hasPowerConfig != null)
            {
               powerConfig = hasPowerConfig.PowerConfig;
            }
            else
            {
               Debug.LogError("[ConditionPowerValue] Illegal injected target type", this);
               return false;
            }
         }
         else
         {
            Debug.LogError("[ConditionPowerValue] Illegal injected target type", this);
            return false;
         }
      }

      else
      {
         Debug.LogError("[ConditionPowerValue] No injected or referenced target", this);
         return false;
      }

      // Example: with CurrentPower 3, mode biggerThan and a value of 2, Met returns true. With
      // smallerThan it returns false, and a mode outside the four listed always returns false.
      int currentPower = powerConfig.CurrentPower;
      if (mode == NumericCondition.isEqual)
      {
         return currentPower == value.GetValue();
      }

      if (mode == NumericCondition.isNotEqual)
      {
         return currentPower != value.GetValue();
      }

      if (mode == NumericCondition.biggerThan)
      {
         return currentPower > value.GetValue();
      }

      if (mode == NumericCondition.smallerThan)
      {
         return currentPower < value.GetValue();
      }

      return false;
   }
}
