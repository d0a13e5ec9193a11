/*
 * Resolves a module, a rack or a rack holder to a ModuleRack and reports whether that rack has an
 * empty socket, keeping the rack it checked in a serialized field.
 */
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionModuleRackHasEmptySocket : Condition
{
   [FormerlySerializedAs("moduleReference")] public Basic reference;

   [SerializeField] private ModuleRack _lastTargetedRack;
   
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      // Reset on each call so the field shows the rack from the latest check only, or none when
      // the check stopped early.
      _lastTargetedRack = null;
      Basic basic = null;
      
      // Unlike most conditions here, the serialized reference wins over the injected object.
      if (reference)
      {
         basic = reference;
      }
      else if (injectedObject)
      {
         basic = injectedObject;
      }
      else
      {
         Debug.LogError("[ConditionModuleRackHasEmptySocket] No injected or referenced module", this);
         return false;
      }

      // Unwraps every level of IObjectReference until a non-reference remains.
      while (true)
      {
         if (basic is IObjectReference objectReference)
         {
            basic = objectReference.GetReference(sequence);
            continue;
         }

         break;
      }

      if (basic is Module module)
      {
         _lastTargetedRack = module.SocketPlacement.Rack;
      }

      else if (basic is ModuleRack moduleRack)
      {
         _lastTargetedRack = moduleRack;
      }
      
      else if (basic is IHasModuleRack hasRack)
      {
         _lastTargetedRack = hasRack.ModuleRack;
      }

      else
      {
         Debug.LogError("[ConditionModuleRackHasEmptySocket] Illegal referenced target Type", this);
         return false;
      }
      
      
      // A null rack from any branch gives false.
      return _lastTargetedRack && _lastTargetedRack.HasEmptySocket();
   }
}
