/*
 * Holds a value and its minimum and maximum as value objects, and builds the
 * ActionElementSequenceValueMutation that the inherited queuing attaches to a parent sequence.
 */
using UnityEngine;

public class ActionElementValueMutation : ActionElementQueuedSubsequence{

    public ValueObject value;
    public ValueObject minimumValue;
    public ValueObject maximumValue;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequenceValueMutation =  gameObject.AddComponent<ActionElementSequenceValueMutation>();
        actionElementSequenceValueMutation.Source = this;
        return actionElementSequenceValueMutation;
    }
}
