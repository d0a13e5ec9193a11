/*
 * Creates the module duplication step and also acts as an object reference. Its live lookup, its
 * projected lookup and its target list all return lastCreatedModule, whatever sequence or
 * instruction is passed.
 */
using UnityEngine;

public class ActionElementModuleDuplication: ActionElementQueuedSubsequence, IObjectReference
{
    public Basic moduleReference;
    public Module lastCreatedModule;

    public bool triggerOnGenerationMethod;

    public bool dontTriggerCreationEvent;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return lastCreatedModule;
    }

    public System.Collections.Generic.List<Basic> GetTargets(BasicSequence sequence)
    {
        // There is exactly one entry, and it is null when no module is stored.
        return new System.Collections.Generic.List<Basic>() { GetReference(sequence) };
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return lastCreatedModule;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleDuplication actionElement = gameObject.AddComponent<ActionElementSequenceModuleDuplication>();
        actionElement.Source = this;

        return actionElement;
    }
}
