/*
 * Holds the module back exactly while the set condition is met for the firing sequence.
 */
using UnityEngine;

public class PriorityScriptCondition : PriorityScriptModule
{
    [SerializeField]
    private Condition _condition;

    public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
    {
        return _condition.Met(firingSequence);
    }
}
