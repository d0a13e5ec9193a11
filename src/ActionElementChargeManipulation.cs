/*
 * Spawns an ActionElementSequenceChargeManipulation; chargeReference and manipulationValue stay on
 * this element and are not copied to the sequence here.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ActionElementChargeManipulation : ActionElementQueuedSubsequence
{
    public Basic chargeReference;
    public ValueObject manipulationValue;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceChargeManipulation>();
        commandSequence.Source = this;
        return commandSequence;
    }

}
