/*
 * Starts playback on an assigned FMOD Studio event emitter once the step's condition holds and any
 * positive delay has elapsed; the sequence target is not used.
 */
using FMODUnity;
using System.Collections;
using UnityEngine;

public class AnimationCommandFMODEventPlayer : AnimationCommand
{
    public StudioEventEmitter fmodEventReference;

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

        fmodEventReference.Play();
    }
}
