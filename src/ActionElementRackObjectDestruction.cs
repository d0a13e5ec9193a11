/*
 * Creates a module destruction step and also acts as an object reference to the module it
 * destroys. The module comes from rackObjectReference either directly or through one reference hop
 * with no sequence. InstantiateSequence stores that module on the step when the step is built.
 */
using UnityEngine;
using VariableOutputAbilities;

public class ActionElementRackObjectDestruction: ActionElementQueuedSubsequence, IObjectReference
{
    [SerializeField] private Basic rackObjectReference;

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference();
    }

    public System.Collections.Generic.List<Basic> GetTargets(BasicSequence sequence)
    {
        return new System.Collections.Generic.List<Basic>() { GetReference(sequence) };
    }

    public Basic GetReference(BasicSequence sequence = null)
    {
        if (rackObjectReference is Module module)
        {
            return module;
        }

        // Only one hop is taken. A reference that resolves to another reference, or to something
        // that is not a module, gives null.
        if (rackObjectReference is IObjectReference reference)
        {
            return reference.GetReference(null) as Module;
        }

        return null;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleDestruction actionElement = gameObject.AddComponent<ActionElementSequenceModuleDestruction>();
        actionElement.Source = this;
        actionElement.Module = GetReference() as Module;
        return actionElement;
    }

}
