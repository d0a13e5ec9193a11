/*
 * Creates the jack color mutation step on a new GameObject. Only Source is set, so currentBoon is
 * not copied onto the step.
 */
using UnityEngine;

public class ActionElementJackColorMutation : ActionElementQueuedSubsequence
{
    public BoonJackColorMutation currentBoon;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceJackColorMutation actionElement = gameObject.AddComponent<ActionElementSequenceJackColorMutation>();
        actionElement.Source = this;

        return actionElement;
    }

}
