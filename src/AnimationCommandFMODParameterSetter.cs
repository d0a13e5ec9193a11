/*
 * Sets a named float parameter on an assigned FMOD Studio event emitter as a sequence step, after
 * the condition check and delay.
 */
using FMODUnity;
using System.Collections;
using UnityEngine;

public class AnimationCommandFMODParameterSetter : AnimationCommand
{
    public StudioEventEmitter fmodEventReference;
    public string parameterName;
    public float parameterValue;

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

        // The emitter is checked only after the delay, so one that is missing or destroyed while
        // waiting is reported as an error instead of being used.
        if (!fmodEventReference)
        {
            Debug.LogError("[AnimationCommandFMODParameterSetter] No FMOD event reference set", this);
            yield break;
        }

        fmodEventReference.SetParameter(parameterName, parameterValue);
    }
}
