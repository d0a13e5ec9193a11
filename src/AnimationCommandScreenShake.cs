/*
 * Generates a Cinemachine impulse of strength 1 from an inspector-assigned impulse source, after
 * the condition check and delay. The source is never fetched at runtime.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;

[RequireComponent(typeof(CinemachineImpulseSource))]
public class AnimationCommandScreenShake : AnimationCommand
{
    [SerializeField] [FormerlySerializedAs("impulseSource")] private CinemachineImpulseSource _impulseSource;

    public override void Start()
    {
        base.Start();

        // A missing source is reported here once at start-up.
        if (_impulseSource == null)
        {
            Debug.LogError("No impulse source set for " + this.name, this);
        }
    }

    public override IEnumerator Execute(BasicSequence sequence)
    {
        if (!conditionConfig.Met(sequence))
        {
            yield break;
        }

        if (delay > 0)
        {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        // Without a source, each execution logs the error again instead of shaking, so a
        // misconfigured command keeps showing up in the log.
        if (_impulseSource != null)
        {
            _impulseSource.GenerateImpulse(1);
        }
        else
        {
            Debug.LogError("No impulse source set for " + name, this);
        }
    }
}
