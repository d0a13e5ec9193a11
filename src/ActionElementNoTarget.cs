/*
 * Marked obsolete in favour of animation commands. It still creates its step with only Source set,
 * and targetReference stays on this element.
 */
using UnityEngine;

[System.Obsolete("Use Animation Command instead")]
public class ActionElementNoTarget : ActionElementQueuedSubsequence
{
    public Basic targetReference;
    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceNoTarget actionElement = gameObject.AddComponent<ActionElementSequenceNoTarget>();
        actionElement.Source = this;

        return actionElement;
    }
}
