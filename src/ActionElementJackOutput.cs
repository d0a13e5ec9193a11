/*
 * Creates the jack output step on a new GameObject and links it to this element, which keeps the
 * jack and the duplicate flag.
 */
using UnityEngine;

public class ActionElementJackOutput : ActionElementQueuedSubsequence
{
    public Jack jack;
    public bool duplicateCharge;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceJackOutput actionElement = gameObject.AddComponent<ActionElementSequenceJackOutput>();
        actionElement.Source = this;
        return actionElement;
    }
}
