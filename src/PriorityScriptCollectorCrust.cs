/*
 * Holds this module back while any module in the firing sequence with the crust status effect has
 * not begun acting this turn.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptCollectorCrust : PriorityScriptModule
{
    public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
    {
        return IsWaitingForCrustyModule(firingSequence);
    }
    private bool IsWaitingForCrustyModule(AbilitySequenceModularRackFire firingSequence)
    {
        return firingSequence.modulesToFire
            .Select(x=>x.Module)
            .Where(x => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredAfter().Contains(x))
            .Where(x => x.StatusEffectBucket.HasStatusEffect(_statusEffectConfigCrust))
            .Any();
    }

    [SerializeField] private StatusEffectConfig _statusEffectConfigCrust;
}
