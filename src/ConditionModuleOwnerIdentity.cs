/*
 * Checks whether the module given as the injected object belongs to the combatant named by
 * combatantReference. Each side is resolved at most one hop: the module is taken directly or
 * through one IObjectReference, and the combatant directly or through its reference.
 */
using TimeLoop;
using UnityEngine;

public class ConditionModuleOwnerIdentity : Condition
{
   public Basic combatantReference;
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      if (!injectedObject)
      {
         Debug.LogError("[ConditionModuleOwnerIsDead] Does not have injected", this);
         return false;
      }

      Module module;
      ICombatant combatant;
      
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
       
      if (combatantReference is ICombatant)
      {
         combatant = combatantReference as ICombatant;
      }

      else
         combatant = (combatantReference as IObjectReference).GetReference(sequence) as ICombatant;
      // The comparison is by reference, so the result is true only when the module's combatant is
      // the same instance the reference resolved to.
      return module.Combatant == combatant;
   }
}
