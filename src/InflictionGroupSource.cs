/*
 * Holds a target source and a list of infliction elements for a group infliction, and builds the
 * InflictionGroupSequence that queuing attaches to a parent sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class InflictionGroupSource : ActionElementQueuedSubsequence
{
    public Basic targetSource;
    public List<ActionElement> inflictionSources = new List<ActionElement>();

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var inflictionGroupSequence = gameObject.AddComponent<InflictionGroupSequence>();
        inflictionGroupSequence.Source = this;
        return inflictionGroupSequence;
    }
}
