/*
 * Base component for yes/no checks: subclasses override Met, which answers false here.
 */
using UnityEngine;

public abstract class Condition : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        return false;
    }
}
