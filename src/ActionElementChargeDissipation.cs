/*
 * Spawns an ActionElementSequenceChargeDissipation and copies chargeSource onto it, so the
 * sequence keeps the reference held at creation time.
 */
using UnityEngine;

public class ActionElementChargeDissipation : ActionElementQueuedSubsequence
{
    public Basic chargeSource;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceChargeDissipation>();
        commandSequence.Source = this;
        commandSequence.chargeSource = chargeSource;
        return commandSequence;
    }

}
