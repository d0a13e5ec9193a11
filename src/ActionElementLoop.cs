/*
 * Creates a loop step over the listed action elements and fixes its repetition count when the step
 * is built.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionElementLoop : ActionElementQueuedSubsequence
{
    [SerializeField][UnityEngine.Serialization.FormerlySerializedAs("chargeSource")]private Basic _chargeSource;
    [SerializeField] [UnityEngine.Serialization.FormerlySerializedAs("actionElements")] public List<ActionElementQueuedSubsequence> ActionElements = new List<ActionElementQueuedSubsequence>();

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceLoop actionElement = gameObject.AddComponent<ActionElementSequenceLoop>();
        actionElement.Source = this;
        // The count is read from _chargeSource in scope mode, with no sequence, at the moment the
        // step is built. _chargeSource must implement IChargeReference.
        actionElement.Repetitions = (_chargeSource as IChargeReference).GetCharge(ChargeReferralMode.scope,null).GetValue();
        return actionElement;
    }

}
