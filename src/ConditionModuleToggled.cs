/*
 * Reports the serialized toggle ability's IsToggledOn state, ignoring the sequence and any
 * injected object.
 */
using TimeLoop;
using UnityEngine;

public class ConditionModuleToggled : Condition
{
   [SerializeField] private ModuleAbilityWithToggle _moduleAbilityWithToggle;
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      return _moduleAbilityWithToggle.IsToggledOn;
   }
}
