using TimeLoop;
using UnityEngine;

/// <summary>
/// Compares the target's current HP with a configured value using the chosen numeric mode.
/// </summary>
public class ConditionHPValue : Condition
{
   public Basic hpSource;
   public NumericCondition mode;
   public ValueObject value;

   /// <summary>
   /// Returns the resolved Basic without checking its type; Met rejects types other than HPConfig
   /// and IHasHPConfig.
   /// </summary>
   protected Basic GetReference(BasicSequence sequence, Basic injectedObject)
   {
      Basic basic;
      
      // Injection trumps.
      if (injectedObject != null)
      {
         // Plugging in IHasHPConfig
         basic = injectedObject;
      }

      else if (hpSource != null)
      {
         // Resolve reference instead.
         basic = hpSource;
      }

      else
      {
         // This likely hasn't happened, but prevents the next check (which is required if hpSource is Character.
         return null;
      }

      // An injected object wins over hpSource; references are followed until an HP type or a
      // non-reference turns up.
      while (true)
      {
         if (basic is HPConfig)
         {
            // This is the desired state; it's a HPConfig
            break;
         }
         if (basic is IHasHPConfig)
         {
            // This is the desired state; it's a HPConfig holder
            break;
         }

         // Get Reference, only PlayerCharacter should use this
         IObjectReference objectReference = basic as IObjectReference;
         if (objectReference != null)
         {
            basic = objectReference.GetReference(sequence);
            continue;
         }

         break;
      }

      return basic;
   }

   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      Basic basic = GetReference(sequence, injectedObject);

      if (!basic)
      {
         Debug.LogError("[ConditionHPValue] No target", this);
         return false;
      }

      int currentHP;

      if (basic is HPConfig hpConfig)
      {
         currentHP = hpConfig.CurrentHP;
      }

      else if (basic is IHasHPConfig hasHPConfig)
      {
         currentHP = hasHPConfig.HPConfig.CurrentHP;
      }

      else
      {
         Debug.LogError("[ConditionHPValue] " + basic.Code + " is of illegal target type", this);
         return false;
      }

      if (mode == NumericCondition.isEqual)
      {
         // value.GetValue() is read once per comparison, so its current value is used at
         // evaluation time.
         return currentHP == value.GetValue();
      }

      if (mode == NumericCondition.isNotEqual)
      {
         return currentHP != value.GetValue();
      }

      if (mode == NumericCondition.biggerThan)
      {
         return currentHP > value.GetValue();
      }

      if (mode == NumericCondition.smallerThan)
      {
         return currentHP < value.GetValue();
      }

      // Unknown modes evaluate to false, not to an error.
      return false;
   }
}
