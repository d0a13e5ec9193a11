/*
 * Creates the module modification mutation step on a new GameObject with only Source set. The boon
 * stays on this element.
 */
using UnityEngine;

public class ActionElementModuleModificationMutation : ActionElementQueuedSubsequence
{
    public BoonModuleModificationMutation boonModuleModificationMutation;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleModificationMutation actionElement = gameObject.AddComponent<ActionElementSequenceModuleModificationMutation>();
        actionElement.Source = this;

        return actionElement;
    }

}
