/*
 * Spawns an ActionElementSequenceCombatantDestruction whose Source is this element;
 * targetReference is not copied onto the sequence here.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ActionElementCombatantDestruction : ActionElementQueuedSubsequence
{
    [FormerlySerializedAs("targetSource")] public Basic targetReference;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceCombatantDestruction>();
        commandSequence.Source = this;
        return commandSequence;
    }
}
