/*
 * Holds this module back while a storage-typed module in the same firing sequence has not yet
 * begun acting this turn.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptCollectorAccumulation : PriorityScriptModule
{
    public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
    {
        return IsWaitingForStorage(firingSequence);
    }

    private bool IsWaitingForStorage(AbilitySequenceModularRackFire firingSequence)
    {
        return firingSequence.modulesToFire
            .Select(x => x.Module)
            .Where(x => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredAfter().Contains(x))
            .Where(x => x.Configuration.HasPrimaryOrAdditionalType(_moduleTypeStorage))
            .Any();
    }

    [SerializeField]
    private ModuleType _moduleTypeStorage;
}
