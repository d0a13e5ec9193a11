/*
 * Plays the configured FMOD event as a fire-and-forget one-shot through the runtime manager after
 * the condition check and delay, so no emitter component is involved.
 */
using FMODUnity;
using System.Collections;

public class AnimationCommandFMODOneShot : AnimationCommand
{
    public EventReference fmodEventReference;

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

        RuntimeManager.PlayOneShot(fmodEventReference);
    }
}
