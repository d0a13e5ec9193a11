/*
 * Base step of an action, whose Execute does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ActionElement : Basic
{
    public virtual void Execute(BasicSequence parentSequence, Basic injectedObject = null)
    {
    }
}
