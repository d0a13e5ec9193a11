/*
 * Creates a hook trigger step on a new GameObject and copies the configured hook name onto it.
 */
using UnityEngine;

public class ActionElementHookTrigger : ActionElementQueuedSubsequence
{
    public string hookName;
    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceHookTrigger actionElement = gameObject.AddComponent<ActionElementSequenceHookTrigger>();
        actionElement.Source = this;

        actionElement.hookName = hookName;

        return actionElement;
    }
}
