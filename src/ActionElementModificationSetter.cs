/*
 * Holds a target, a charge source and a referral mode for the modification set step, which it
 * creates with only Source assigned.
 */
using UnityEngine;

public class ActionElementModificationSetter: ActionElementQueuedSubsequence
{
    public Basic targetSource;

    public Basic chargeSource;

    public ChargeReferralMode mode;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModificationSet actionElement = gameObject.AddComponent<ActionElementSequenceModificationSet>();
        actionElement.Source = this;

        return actionElement;
    }

}
