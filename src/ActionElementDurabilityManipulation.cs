/*
 * Spawns an ActionElementSequenceDurabilityManipulation carrying the configured durability config
 * and manipulation value. When queued with an injected IHasDurability object, that object's
 * ModuleDurability replaces the config on the sequence.
 */
using System;
using UnityEngine;

[Obsolete("Use Status Effects instead")]
public class ActionElementDurabilityManipulation : ActionElementQueuedSubsequence {
    public ModuleDurability durabilityConfig;
    public int manipulationValue;

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        var commandSequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequenceDurabilityManipulation;
        // Without an injected IHasDurability object, the sequence keeps the durabilityConfig it
        // was created with.
        if (injectedObject && injectedObject is IHasDurability)
        {
            commandSequence.durabilityConfig = (injectedObject as IHasDurability).ModuleDurability;
        }

        return commandSequence;
    }
    
    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceDurabilityManipulation>();
        commandSequence.Source = this;
        commandSequence.durabilityConfig = durabilityConfig;
        commandSequence.manipulationValue = manipulationValue;
        return commandSequence;
    }

}
