/*
 * Spawns an ActionElementSequenceDurationSetting; targetSource, chargeSource and mode stay on this
 * element and are not copied to the sequence here.
 */
using UnityEngine;

public class ActionElementDurationSetter : ActionElementQueuedSubsequence
{
    public Basic targetSource;
    public Basic chargeSource;
    public ChargeReferralMode mode;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceDurationSetting>();
        commandSequence.Source = this;
        return commandSequence;
    }
}
