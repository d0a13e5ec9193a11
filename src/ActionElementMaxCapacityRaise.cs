/*
 * Creates the max capacity raise step and logs each time it does. It copies the target reference
 * and the value source onto the new component, so the step holds them itself.
 */
using UnityEngine;

public class ActionElementMaxCapacityRaise : ActionElementQueuedSubsequence
{
    public Basic targetReference;

    public ValueObject valueSource;

    public override BasicSequence InstantiateSequence()
    {
        Debug.Log("Instantiating Max Capacity Raise Sequence");
        GameObject gameObject = new GameObject();

        ActionElementSequenceMaxCapacityRaise actionElement = gameObject.AddComponent<ActionElementSequenceMaxCapacityRaise>();
        actionElement.Source = this;
        actionElement.targetReference = targetReference;
        actionElement.valueObject = valueSource;

        return actionElement;
    }
}
