/*
 * Holds references to an output jack and an input jack, and builds the
 * ActionElementSequenceWireCreation that queuing attaches to a parent sequence.
 */
using UnityEngine;

public class ActionElementWireCreation : ActionElementQueuedSubsequence{
    public Basic outputJackReference;
    public Basic inputJackReference;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequenceWireCreation = gameObject.AddComponent<ActionElementSequenceWireCreation>();
        actionElementSequenceWireCreation.Source = this;
        return actionElementSequenceWireCreation;
    }
}
