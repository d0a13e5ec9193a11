/*
 * Creates the max HP raise step on a new GameObject and copies the target reference and the value
 * source onto it as it is built.
 */
using UnityEngine;

public class ActionElementMaxHPRaise : ActionElementQueuedSubsequence
{
    public Basic targetReference;

    public ValueObject valueSource;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceMaxHPRaise actionElement = gameObject.AddComponent<ActionElementSequenceMaxHPRaise>();
        actionElement.Source = this;
        actionElement.targetReference = targetReference;
        actionElement.valueObject = valueSource;

        return actionElement;
    }
}
