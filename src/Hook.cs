/*
 * Base for components that queue an action as a sub-sequence of a sequence when conditions hold.
 * Trigger without arguments uses the SequenceQueue's current sequence. Subclasses subscribe typed
 * Trigger overloads to HookManager events.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Hook : Basic
{
    public ConditionConfig conditionConfig;
    public ActionAbstract actionToTrigger;
    
    protected virtual bool ShouldTrigger(BasicSequence sequence)
    {
        // Short-circuit order matters: a null sequence stops evaluation before the conditions are
        // read, and a missing action stops it before CanBeExecuted is called.
        return sequence && conditionConfig.Met(sequence) && actionToTrigger &&
               actionToTrigger.CanBeExecuted(ActionFactuality.execution, sequence);
    }

    public virtual void Trigger()
    {
        Trigger(BasicManager<SequenceQueue>.instance.CurrentSequence);
    }
    
    public virtual void Trigger(BasicSequence sequence)
    {
        if (ShouldTrigger(sequence))
        {
            actionToTrigger.QueueSubSequence(sequence);
        }
    }
}
