/*
 * Creates the step that fires a module's begin activation triggers, or returns null when the
 * module cannot be resolved. Lookups use the SequenceQueue manager's current sequence, and the
 * module that is found is stored on the step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionElementModuleActivationTriggerBegin : ActionElementQueuedSubsequence
{
    public Basic moduleReference;

    [SerializeField]
    public List<ModuleActivationTriggersBegin> specifics = new List<ModuleActivationTriggersBegin>();

    public override BasicSequence InstantiateSequence()
    {
        // An unset reference gives no step, only a warning.
        if (moduleReference == null) 
        {
            Debug.LogWarning("[ActionElementModuleActivationTriggerPerformed] No referenced module. Destroyed already?",this);
            return null;
        }

        // A reference that currently resolves to nothing is handled like a missing module.
        if (moduleReference is IObjectReference objectReference && objectReference.GetReference(BasicManager<SequenceQueue>.instance.CurrentSequence) == null) 
        {
            Debug.LogWarning("[ActionElementModuleActivationTriggerPerformed] No referenced module. Destroyed already?", this);
            return null;
        }

        GameObject gameObject = new GameObject();
        ActionElementSequenceModuleActivationTriggerBegin actionElement = gameObject.AddComponent<ActionElementSequenceModuleActivationTriggerBegin>();
        actionElement.Source = this;
        // After the checks above, the reference is resolved a second time to store it on the step.
        // A value that is neither a reference nor a Module ends with an error and no step.
        if (moduleReference)
        {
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
        }

        return actionElement;
    }

}
