using TimeLoop;
using UnityEngine;

/// <summary>
/// Tests a named HP state (wounded, low, full, critical) of the resolved target.
/// </summary>
public class ConditionHPMode : Condition
{
   public Basic hpSource;
   public TargetingConditionHPMode mode;
   
   // WE always expect HPConfig.
   // Injected objects are for support, for example: ICharacter
   protected HPConfig GetHPConfig(BasicSequence sequence, Basic injectedObject = null)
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
      
      // Resolves references until it reaches an HPConfig or an HPConfig holder; any other type
      // stops the loop and fails below.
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
      
      // Target found
      if (basic is HPConfig hpConfig)
      {
         return hpConfig;
      }

      if (basic is IHasHPConfig hasHPConfig)
      {
         return hasHPConfig.HPConfig;
      }

      Debug.LogError("[ConditionHPMode] Illegal target type", this);
      return null;
   }

   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      HPConfig hpConfig = GetHPConfig(sequence, injectedObject);
      
      // Safety Check
      if (hpConfig == null)
      {
         Debug.LogError("[ConditionHPMode] No target", this);
         return false;
      }

      // Evaluates to true when hpConfig is in mode (the output of my method) AND we wanted that mode (input from component)
      if (mode == TargetingConditionHPMode.isWounded)
      {
         return hpConfig.IsWounded();
      }
         
      if (mode == TargetingConditionHPMode.isLow)
      {
         return hpConfig.IsLow();
      }

      // Full is defined as not wounded, so it stays consistent with isWounded.
      if (mode == TargetingConditionHPMode.isFull)
      {
         return !hpConfig.IsWounded();
      }
      
      
      // Fallback to the safest option
      return hpConfig.IsCritical();
   }
}
