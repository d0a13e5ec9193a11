/*
 * Holds a plasma-per-charge rate and a charge source, and creates the plasma conversion step with
 * only Source set.
 */
using UnityEngine;

public class ActionElementPlasmaConversion: ActionElementQueuedSubsequence
{
    public int plasmaPerCharge;

    public Basic chargeSource;
    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequencePlasmaConversion actionElement = gameObject.AddComponent<ActionElementSequencePlasmaConversion>();
        actionElement.Source = this;

        return actionElement;
    }
}
