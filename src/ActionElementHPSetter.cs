/*
 * Creates the HP setter step on a new GameObject and copies this element's target and charge
 * references onto it when it is built.
 */
using UnityEngine;

public class ActionElementHPSetter: ActionElementQueuedSubsequence
{
    public Basic targetReference;
    public Basic chargeReference;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceHPSetter actionElement = gameObject.AddComponent<ActionElementSequenceHPSetter>();
        actionElement.Source = this;
        actionElement.targetReference = targetReference;
        actionElement.chargeReference = chargeReference;

        return actionElement;
    }

}
