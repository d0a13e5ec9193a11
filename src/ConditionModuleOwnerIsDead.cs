/*
 * True when the injected module, taken directly or through one IObjectReference hop, belongs to a
 * combatant whose HP config reports it dead.
 */
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionModuleOwnerIsDead : Condition
{
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      if (!injectedObject)
      {
         Debug.LogError("[ConditionModuleOwnerIsDead] Does not have injected", this);
         return false;
      }

      Module module;
      
      // Get the appropriate Type
      if (injectedObject is Module module1)
      {
         module = module1;
      }
      else if (injectedObject is IObjectReference objectReference)
      {
         module = objectReference.GetReference(sequence) as Module;
      }
      else
      {
         Debug.LogError("[ConditionModuleRackHasEmptySocket] Illegal injected target Type", this);
         return false;
      }
       
      // An owner that does not implement IHasHPConfig, including a null owner, counts as not dead,
      // so the result is false.
      IHasHPConfig owningCombatant = module.Combatant as IHasHPConfig;
      return owningCombatant != null && owningCombatant.HPConfig.IsDead;
   }
}
