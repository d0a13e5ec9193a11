/*
 * Spawns an ActionElementSequenceChangeTimeDirection and copies durationSource onto it, so the
 * sequence keeps the reference held at creation time.
 */
using UnityEngine;

public class ActionElementChangeTimeDirection : ActionElementQueuedSubsequence
{
    public Basic durationSource;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceChangeTimeDirection>();
        commandSequence.Source = this;
        commandSequence.durationSource = durationSource;
        return commandSequence;
    }
}
