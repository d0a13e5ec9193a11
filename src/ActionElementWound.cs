/*
 * Builds wound sequences and adds a queuing overload that also sets the charge and duration on the
 * new sequence.
 */
using UnityEngine;

public class ActionElementWound : ActionElementQueuedSubsequence {
    public HPConfig hPConfig;

    public ActionElementSequence QueueSubSequence(BasicSequence parentSequence, Charge charge, float duration) {
        // Without a usable parent sequence, the base call logs a warning and returns the sequence
        // unattached, and the charge and duration are still set on it.
        var actionElementSequenceWound = base.QueueSubSequence(parentSequence) as ActionElementSequenceWound;
        actionElementSequenceWound.charge = charge;    
        actionElementSequenceWound.duration = duration;   
        return actionElementSequenceWound;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequenceWound = gameObject.AddComponent<ActionElementSequenceWound>();
        actionElementSequenceWound.Source = this;
        return actionElementSequenceWound;
    }
}
