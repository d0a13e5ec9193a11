/*
 * Creates the module unplug step and copies the module reference onto it unresolved, so the step
 * gets the reference itself.
 */
using UnityEngine;

public class ActionElementModuleUnplug: ActionElementQueuedSubsequence
{
    public Basic moduleReference;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleUnplug actionElement = gameObject.AddComponent<ActionElementSequenceModuleUnplug>();
        actionElement.Source = this;
        actionElement.moduleReference = moduleReference;

        return actionElement;
    }

}
