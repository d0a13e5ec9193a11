/*
 * Base firing-order hook; by default no module is held back.
 */
using UnityEngine;

public abstract class PriorityScriptAbstract : MonoBehaviour
{
    public virtual bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
    {
        return false;
    }
}
