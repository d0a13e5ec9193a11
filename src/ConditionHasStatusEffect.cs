/*
 * Checks whether a target carries a particular status effect. Met resolves the target to a
 * StatusEffectBucket through GetStatusEffectBucket and asks that bucket about the serialized
 * config. The target is the injected object when one is given, otherwise statusEffectSource, and
 * object references are followed until a bucket or a bucket holder appears. Every failure path
 * logs an error and yields false or null rather than throwing.
 */
using TimeLoop;
using UnityEngine;

public class ConditionHasStatusEffect : Condition
{
   public Basic statusEffectSource;
   [SerializeField] private StatusEffectConfig _statusEffectConfig;
   public override void Start()
   {
      base.Start();
      // This is reported early at startup. Met checks the same field again and returns false if it
      // is still unset.
      if (_statusEffectConfig == null)
      {
         Debug.LogError(name + " has no statusEffectConfig", this);
      }
   }
   protected StatusEffectBucket GetStatusEffectBucket(BasicSequence sequence, Basic injectedObject = null)
   {
      Basic basic;
      
      if (injectedObject != null)
      {
         basic = injectedObject;
      }

      else
      {
         basic = statusEffectSource;
      }
      
      // Follows reference chains one hop per pass. The loop stops at a bucket, at a bucket holder,
      // or at anything that is neither, which the checks below then reject.
      while (true)
      {
         if (basic is StatusEffectBucket)
         {
            // This is the desired state; it's a StatusEffectBucket
            break;
         }
        
         if (basic is IHasStatusEffects)
         {
            // This is the desired state; it's a StatusEffectBucket holder
            break;
         }

         // Get Reference
         IObjectReference objectReference = basic as IObjectReference;
         if (objectReference != null)
         {
            basic = objectReference.GetReference(sequence);
            continue;
         }

         break;
      }
      
      // Target found
      if (!basic)
      {
         Debug.LogError("[ConditionHasStatusEffect] No target", this);
         return null;
      }

      if (basic is StatusEffectBucket statusEffectBucket)
      {
         return statusEffectBucket;
      }

      if (basic is IHasStatusEffects hasStatusEffects)
      {
         return hasStatusEffects.StatusEffectBucket;
      }
      
      Debug.LogError(basic + " has faulty StatusEffectSource", this);
      return null;
   }

   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      StatusEffectBucket statusEffectBucket = GetStatusEffectBucket(sequence, injectedObject);
  
      if (!statusEffectBucket)
      {
         Debug.LogError(name + " has faulty StatusEffectSource", this);
         return false;
      }

      if (_statusEffectConfig == null)
      {
         Debug.LogError(name + " has no statusEffectConfig", this);
         return false;
      }
      
      return statusEffectBucket.HasStatusEffect(_statusEffectConfig);
   }
}
