/*
 * Creates the step that fires a module's performed activation triggers, but only while the module
 * still resolves. QueueSubSequence checks the reference against the current sequence before
 * queuing and logs a status line to the parent when the module is gone. InstantiateSequence
 * repeats the checks and stores the resolved module on the step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionElementModuleActivationTriggerPerformed : ActionElementQueuedSubsequence
{
    public Basic moduleReference;

    [SerializeField]
    public List<ModuleActivationTriggersPerformed> specifics = new List<ModuleActivationTriggersPerformed>();

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        // This guard rejects only a set reference that resolves to nothing. An unset reference is
        // passed on to the base class as it is.
        if (moduleReference != null)
        {
            if (moduleReference is IObjectReference objectReference && objectReference.GetReference(BasicManager<SequenceQueue>.instance.CurrentSequence) == null)
            {
                parentSequence.LogLine("No referenced module for 'performed' trigger. Destroyed already?", LogType.status);
                return null;
            }
        }

        return base.QueueSubSequence(parentSequence, injectedObject);

    }

    public override BasicSequence InstantiateSequence()
    {

        if (!moduleReference) 
        {
            return null;
        }

        if (moduleReference is IObjectReference objectReference && objectReference.GetReference(BasicManager<SequenceQueue>.instance.CurrentSequence) == null)
        {
            return null;
        }

        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleActivationTriggerPerformed actionElement = gameObject.AddComponent<ActionElementSequenceModuleActivationTriggerPerformed>();
        actionElement.Source = this;

        // The reference is resolved once more for the stored value. A Module assigned directly is
        // used as it is, and any other type ends with an error.
        if (moduleReference is IObjectReference objRef)
        {
            actionElement.module = objRef.GetReference(BasicManager<SequenceQueue>.instance.CurrentSequence) as Module;
        }
        else if (moduleReference is Module mod)
        {
            actionElement.module = mod;
        }
        else
        {
            Debug.LogError("Module reference is not a module", this);
            return null;
        }

        return actionElement;
    }
}
