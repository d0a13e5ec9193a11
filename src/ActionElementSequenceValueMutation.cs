/*
 * Replaces the element's ValueObject with a random integer between its minimum and maximum, both
 * inclusive. It then shows a mutation world message on the action's rack object when that object
 * is representable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceValueMutation : ActionElementSequence
{
    public ValueObject value;

    public ActionElementValueMutation ActionElementValueMutation()
    {
        return ActionElement as ActionElementValueMutation;
    }
    public IRepresentable IRepresentable()
    {
        // The null-conditional on Action means a missing action yields null, and then no message
        // is shown.
        return ActionElementValueMutation().Action?.GetRackObject() as IRepresentable;
    }

    public ValueObject Value()
    {
        return ActionElementValueMutation().value;
    }

    public override void Start()
    {
        base.Start();
        name = "Value Mutation";
    }

    protected override IEnumerator Content()
    {
        int previousValue = Value().GetValue();
        // Random.Range with int arguments excludes the upper bound, hence the +1. A minimum of 2
        // and a maximum of 5 can give 2, 3, 4 or 5.
        int mutation = Random.Range(ActionElementValueMutation().minimumValue.GetValue(), ActionElementValueMutation().maximumValue.GetValue() + 1);

        // The value is written, and a frame yielded, only when it actually changes. The world
        // message is shown either way.
        if (previousValue != mutation)
        {
            Value().Value = mutation;
            yield return null;
        }


        if (IRepresentable() != null)
        {
            IRepresentable().RepresentationConfig.CreateWorldMessage("worldmessage-mutation", MessageType.status);
        }
    }
}
