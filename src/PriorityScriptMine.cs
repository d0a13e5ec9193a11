/*
 * Priority script that holds its module back in every firing sequence.
 */
using UnityEngine;

public class PriorityScriptMine : PriorityScriptModule
{
    public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
    {
        return true;
    }
}
