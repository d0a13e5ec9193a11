using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Condition which checks whether a <see cref="BattleTurn"/>'s firing sequence contains one module that has
/// an <see cref="ActionElementSequenceModuleActivationTriggerBegin"/> or <see cref="ActionElementSequenceModuleActivationTriggerPerformed"/>
/// defined as sub sequence
/// </summary>
public class ConditionFiringSequenceHasActivatedModuleOfType : Condition
{
    [SerializeField] private List<ModuleType> _moduleTypes = new();

    /// <summary>
    /// Only a BattleTurn with a rack-fire sub-sequence can pass.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        if (sequence is BattleTurn != false)
            if (sequence.subSequences.Find(x => x is AbilitySequenceModularRackFire) == true) // does it contain a firing sequence at all
                return  (sequence.subSequences.Find(x => x is AbilitySequenceModularRackFire) as AbilitySequenceModularRackFire).modulesToFire.Where(x => x.Module.Configuration.AdditionalTypes.Intersect(_moduleTypes).Count() > 0) // is there a module which matches that type
                        .Select(x => x.ModuleAbilitySequence) // fetch its ability sequence
                        .SelectMany(x => x.subSequences) // fetch sub sequences
                        .SelectMany(x => x.subSequences) // fetch subsubsequences
                        .Any(x => (x is ActionElementSequenceModuleActivationTriggerBegin || (x is ActionElementSequenceModuleActivationTriggerPerformed))); // do any of the sequences match that type

        // Also reached when the turn has no firing sequence.
        return false;
    }
}
